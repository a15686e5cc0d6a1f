/*
 * Holds one Text field, FailReasonText, for the fail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailHud : MonoBehaviour
{
	public Text FailReasonText;
}
