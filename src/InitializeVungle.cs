using UnityEngine;

public class InitializeVungle : MonoBehaviour
{
	public static bool fromEnergy;
	public static bool rewardedAd;

	void Start ()
	{
		Vungle.onAdFinishedEvent += AdFinished;
	}

	void OnDestroy ()
	{
		Vungle.onAdFinishedEvent -= AdFinished;
	}

	void AdFinished (bool completed)
	{
		// Only a fully watched ad rewards; any finished ad ends the rewarded request.
		if (rewardedAd && completed) {
			GameObject mainScripts = GameObject.FindGameObjectWithTag ("MainScripts");
			if (fromEnergy)
				mainScripts.GetComponent<EnergyManager> ().Energy++;
			else
				mainScripts.GetComponent<DiamondManager> ().Diamond += 10;
		}
		rewardedAd = false;
	}
}
