/*
 * Runs the main menu. On start it opens the bottom menu animator, and the settings and store
 * buttons each spawn a new popup instance. The weapon button closes the menu and loads the weapon
 * scene half a second later. Other buttons open store pages, record a rating flag, and pass the
 * remove-ads purchase to an in-app button object. Watching a video tries Unity Ads first and falls
 * back to Vungle; a finished Unity Ads video adds one energy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class MainMenuController : MonoBehaviour
{
	public Animator BottomMenuAC;
	public GameObject SettingsPopup;
	public GameObject StorePopup;
	public GameObject BackBtn;

	void Start ()
	{
		BottomMenuAC.SetBool ("IsOpen", true);
		BackBtn.SetActive (false);
	}

	public void OpenSettingsPopup() 
	{
		Instantiate(SettingsPopup);
	}

	//TEST
	public void RemoveCoinTest()
	{
		GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<EnergyManager>().Energy--;
	}
	public void OpenStorePopup() 
	{
		Instantiate(StorePopup);
	}
	public void WeaponScreenBtnClicked()
	{
		// Clearing IsOpen first, then waiting 0.5 s before the scene change, leaves the menu's
		// closed state time to show.
		BottomMenuAC.SetBool ("IsOpen", false);
		StartCoroutine (GoToWeaponScreen (0.5f));
	}

	IEnumerator GoToWeaponScreen (float time)
	{
		yield return new WaitForSeconds(time);
		SceneManager.LoadScene ("WeaponScreen");
	}
	public void RateUs()
	{
		Application.OpenURL("market://details?id=com.example.elitesniper");
		// The flag is saved at once with PlayerPrefs.Save, so it is written even if the app is
		// left from the store page.
		PlayerPrefs.SetInt("AlreadyRated",1);
		PlayerPrefs.Save ();
	}

	public void Restore()
	{

	}
	public void RemoveAds()
	{
		Debug.Log("this is removing ads");
		GameObject.Find ("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("thisbuy_pro");
	}
	public void MoreGame()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
	}
	void ShowVungleRewardedAd()
	{
		if (Vungle.isAdvertAvailable())
		{
			// fromEnergy is set only when a Vungle ad is actually played; rewardedAd is set in
			// either case.
			InitializeVungle.fromEnergy=true;
			Vungle.playAd(true, "TestTag",6);

		}
		InitializeVungle.rewardedAd = true;
	}
	public void WatchVideoClicked()
	{
		if(Advertisement.IsReady ("rewardedVideo"))
		{
			// HandleShowResult receives the outcome of this video.
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo",options);
		}else{
			Debug.Log("Rewarded Ad not Avaliable");
			ShowVungleRewardedAd();
		}


		Debug.Log("Watch Video");
	}
	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished: 
			// One energy is granted per completed video; skipped or failed shows give nothing and
			// only log.
			GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<EnergyManager>().Energy++;
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed: 
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
}
