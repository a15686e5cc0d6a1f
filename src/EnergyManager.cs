/*
 * Energy is kept in PlayerPrefs and reads as MaxEnergy until first set. PlayGame subtracts the
 * active mission's EnergyConsume, e.g. 10 - 1 = 9.
 */
using UnityEngine;

public class EnergyManager : MonoBehaviour
{
	public int MaxEnergy = 10;

	public int Energy {
		get { return PlayerPrefs.GetInt ("Energy", MaxEnergy); }
		set {
			PlayerPrefs.SetInt ("Energy", value);
			PlayerPrefs.Save ();
		}
	}

	public void PlayGame ()
	{
		Energy -= LevelsManager.Instance.ActiveMission.EnergyConsume;
	}
}
