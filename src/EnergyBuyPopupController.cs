/*
 * Refills energy in one of two ways: a fully watched rewarded video adds one unit, and 15 diamonds
 * fill energy to its maximum. When there are too few diamonds, the store popup opens instead. Both
 * managers are taken from the MainScripts-tagged object in Start, so the buttons rely on Start
 * having run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class EnergyBuyPopupController : MonoBehaviour
{
	private EnergyManager EnergyMngr;
	private DiamondManager DiamondMngr;

	public GameObject StorePopup;

	void Start ()
	{
		EnergyMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<EnergyManager> ();
		DiamondMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<DiamondManager> ();
	}

	public void WatchVideoClicked ()
	{
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
        }
        else
        {
        	Debug.Log ("Rewarded Ad not Avaliable");
        }
		Debug.Log ("Watch Video");
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			// Only a finished view adds energy; skips and failures are only logged.
			EnergyMngr.Energy++;
			break;
		case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
            break;
		case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
            break;
		}
	}

	public void BuyEnergyClicked ()
	{
		if (DiamondMngr.Diamond >= 15) {
			// When energy is already at its maximum, nothing is charged and the popup stays open.
			if (EnergyMngr.Energy >= EnergyMngr.MaxEnergy)
				return;
			DiamondMngr.Diamond -= 15;
			EnergyMngr.Energy = EnergyMngr.MaxEnergy;
		} else {
			Instantiate (StorePopup);
		}
		DisposePopup ();
	}

	public void DisposePopup ()
	{
		Destroy (gameObject);
	}

    void OnDestroy()
    {
    }
}
