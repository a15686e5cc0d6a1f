/*
 * Store popup that labels six diamond packs and forwards paid purchases to the InAppBtn on the
 * object named OpenIAB. It can also replace itself with the exchange popup, and a finished
 * rewarded video grants 10 diamonds. If the default ad service has no rewarded video ready, it
 * falls back to Vungle and sets InitializeVungle's flags to mark a rewarded request that did not
 * come from the energy popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AppAdvisory;
using UnityEngine.Advertisements;

public class StorePopupController : MonoBehaviour
{
	public Text BlueHeader;
	public Text BluePrice;
	public Text RedHeader;
	public Text RedPrice;
	public Text GreenHeader;
	public Text GreenPrice;
	public Text PinkHeader;
	public Text PinkPrice;
	public Text YellowHeader;
	public Text YellowPrice;
	public Text PurpleHeader ;
	public Text PurplePrice ;

	public GameObject Exchange;

	void Awake ()
	{
		// The labels are set in Awake, so they are in place before the first frame is drawn.
		BlueHeader.text = "Pile of diamonds";
		BluePrice.text = "FREE";
		RedHeader.text = "Bag of diamonds";
		RedPrice.text = "1.99$";
		Debug.Log ("diamond purchase ho ry hai");
		GreenHeader.text = "Stack of diamonds";
		GreenPrice.text = "2.99$";
		PinkHeader.text = "Box of diamonds";
		PinkPrice.text = "3.99$";
		YellowHeader.text = "Chest of diamonds";
		YellowPrice.text = "4.99$";
		PurpleHeader.text = "Trunk of diamonds";
		PurplePrice.text = "5.99$";


	}



	public void DisposePopup ()
	{
		Destroy (gameObject);
	}

	public void BuyAttempt(int inappNumber)
	{
		// Numbers 1 to 5 map to the product ids buy_coins_1 to buy_coins_5; any other number does
		// nothing.
		switch (inappNumber)
		{
			case 1:
				GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_coins_1");
				break;
			case 2:
				GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_coins_2");
				break;
			case 3:
				GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_coins_3");
				break;
			case 4:
				GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_coins_4");
				break;
			case 5:
				GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_coins_5");
				break;
		}
	}

	public void GoExchange ()
	{
		// The exchange popup is created first, then this popup destroys itself.
		Instantiate (Exchange);
		DisposePopup ();
	}

	void ShowVungleRewardedAd ()
	{
		
		if (Vungle.isAdvertAvailable ()) {
			Vungle.playAd (true, "TestTag", 6);
		}
		// rewardedAd is set even when no Vungle ad is available.
		InitializeVungle.rewardedAd = true;
	}		

	public void WatchVideoClicked ()
	{
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
        }
        else {
			Debug.Log ("Rewarded Ad not Avaliable");
			InitializeVungle.fromEnergy = false;
			ShowVungleRewardedAd ();
		}
		Debug.Log ("Watch Video");
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			// The diamond manager is looked up when the reward is paid, and only a finished view
			// pays.
			GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<DiamondManager> ().Diamond += 10;
			break;
		case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
            break;
		case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
            break;
		}
	}

}
