/*
 * Holds the limits, in degrees from the start rotation, that PlayerLook clamps its view angles to.
 */
using UnityEngine;

public class PlayerLookLimit : MonoBehaviour
{
	public int left;
	public int right;
	public int up;
	public int down;
}
