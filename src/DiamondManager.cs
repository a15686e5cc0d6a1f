/*
 * Diamond count kept in PlayerPrefs, 0 until first set, saved on every set.
 */
using UnityEngine;

public class DiamondManager : MonoBehaviour
{
	public int Diamond {
		get { return PlayerPrefs.GetInt ("Diamond", 0); }
		set {
			PlayerPrefs.SetInt ("Diamond", value);
			PlayerPrefs.Save ();
		}
	}
}
