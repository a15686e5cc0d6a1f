/*
 * Coin count kept in PlayerPrefs, 0 until first set, saved on every set.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour
{
	public int Coin {
		get { return PlayerPrefs.GetInt ("Coin", 0); }
		set {
			PlayerPrefs.SetInt ("Coin", value);
			PlayerPrefs.Save ();
		}
	}
}
