/*
 * Runs the in-mission HUD. It finds the shared managers and the main, zoom, target and bullet
 * cameras by tag, and switches panels and Time.timeScale between paused and playing. UpdateZoom
 * derives which camera shows from the slider, the reload state and the bullet camera. Update eases
 * the zoom camera's field of view toward targetZoom on unscaled time, so it still moves while time
 * is frozen. A bullet-camera kill schedules SucceedMission, which a failing kill can cancel.
 * Either outcome shows its panel 3 s later and then picks an interstitial from Chartboost,
 * AppLovin or AdMob.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ChartboostSDK;

public class PlayScreenController : MonoBehaviour
{
	public GameObject SucceedPanel;
	public GameObject FailedPanel;
	public GameObject InfoPanel;
	public GameObject BackBtn;
	public GameObject Fade;
	public GameObject ZoomImage;
	public GameObject BulletBaseContainer;
	public GameObject InfoButton;
	public bool IsGameStarted;
	public bool IsReloading;
	public GameObject EnergyBuyPopup;
	public Slider ZoomSlider;
	public Text InfoPanelPlayButtonText;
	EnergyManager EnergyMngr;
	CoinManager CoinMngr;
	LevelsManager LevelMngr;
	Camera MainCam;
	Camera ZoomCam;
	Camera TargetCam;
	float targetZoom;
	PlayerShooting PlyrShooting;
	GameObject Player;
	WeaponsManager WeaponsMngr;
	SoundManager SoundMngr;
	Camera BulletCam;
	bool BulletCamActive = false;
	PlayerLook PlyrLook;
	GameObject[] Targets;
	bool DelayFade = false;
	void Awake()
	{
		SoundMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<SoundManager> ();
		WeaponsMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<WeaponsManager> ();
		// Time runs for 2.5 s after the scene wakes, then freezes behind the info panel unless
		// StartGame cancels this first.
		Invoke ("SetTimeScaleToZero", 2.5f);
		Player = GameObject.FindGameObjectWithTag ("Player");
		// The weapon model is found under WeaponHolder by the selected weapon's Name, so the
		// child's name must match it.
		Player.transform.FindChild ("WeaponHolder").FindChild (WeaponsMngr.SelectedWeapon.Name).gameObject.SetActive (true);
		PlyrLook = Player.GetComponent<PlayerLook> ();
		SoundMngr.Theme.Stop ();
		SoundMngr.City.Play ();
	}

	void SetTimeScaleToZero()
	{
		Time.timeScale = 0;
	}
	void Start()
	{
		InfoPanel.SetActive (true);
		FailedPanel.SetActive (false);       
		SucceedPanel.SetActive (false);
		BackBtn.SetActive (false);
		EnergyMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<EnergyManager> ();
		CoinMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<CoinManager> ();
		LevelMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<LevelsManager> ();
		MainCam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
		ZoomCam = GameObject.FindGameObjectWithTag ("ZoomCam").GetComponent<Camera> ();
		ZoomCam.enabled = false;
		TargetCam = GameObject.FindGameObjectWithTag ("TargetCam").GetComponent<Camera> ();
		// The target camera is on only for mission groups with ShowTarget.
		TargetCam.enabled = LevelMngr.ActiveMissionGroup.ShowTarget;
		BulletCam = GameObject.FindGameObjectWithTag ("BulletCam").GetComponent<Camera> ();
		BulletCam.enabled = false;
		PlyrShooting = GameObject.FindGameObjectWithTag ("WeaponBarrel").GetComponent<PlayerShooting> ();
	}

	void Update()
	{
		// While DelayFade is set after a success, the fade overlay is left untouched.
		if (!DelayFade) {          
			Fade.SetActive (!IsGameStarted);
		}
		if (ZoomCam.enabled) 
		{
			// Each frame it moves 10 × unscaledDeltaTime of the gap; at 60 fps that is about one
			// sixth of the remaining difference.
			ZoomCam.fieldOfView += (targetZoom - ZoomCam.fieldOfView) * Time.unscaledDeltaTime*10;
		}
	}
	void FixedUpdate()
	{

	}
	public void AttemptShoot()
	{
		PlyrShooting.Shoot ();
	}
	public void ReloadStarted()
	{
		IsReloading = true;
		UpdateZoom ();
	}
	public void ReloadFinished()
	{
		IsReloading = false;

		Invoke ("UpdateZoom", 0.1f);
	}
	public void UpdateZoom()
	{
		// A value of 1 means no zoom, and reloading or the bullet camera force it. For example, a
		// slider value of 3 gives targetZoom 60 - 30 = 30 degrees.
		float finalValue = (IsReloading || BulletCamActive) ? 1 : ZoomSlider.value;
		if (finalValue == 1) {
			// While the bullet camera is active, the main camera stays off as well.
			MainCam.enabled = (!BulletCamActive);
			ZoomCam.enabled = false;
			ZoomImage.SetActive (false);
			// The field of view is reset to 60 so the next zoom eases in from the unzoomed view.
			ZoomCam.fieldOfView = 60;
		} else {
			MainCam.enabled = false;
			ZoomCam.enabled = true;
			ZoomImage.SetActive (true);
			targetZoom = 60 - (finalValue * 10);
		}       
	}
	public void BulletCamActivated()
	{
		BulletCamActive = true;
		UpdateZoom ();
		PlyrLook.LockMove (true);
		// Invoke runs on scaled time, so this 0.5 s delay is paused while timeScale is 0.
		Invoke ("SucceedMission",0.5f);
	}
	public void BulletCamDeactivated()
	{
		BulletCamActive = false;
		BulletCam.enabled = false;
		UpdateZoom ();
		PlyrLook.LockMove (false);
	}

	public void PauseMenu()
	{
		// A preloaded AppLovin interstitial is shown if one exists. Otherwise preloading starts
		// and an AdMob interstitial is shown instead.
		if (AppLovin.HasPreloadedInterstitial()){
			AppLovin.ShowInterstitial();
		}else{
			AppLovin.PreloadInterstitial();
			GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
		}
		IsGameStarted = false;       
		InfoPanel.SetActive (true);
		ZoomSlider.gameObject.SetActive (false);
		BulletBaseContainer.SetActive (false);
		InfoButton.SetActive (false);
		// timeScale 0 freezes physics, scaled timers and pending Invoke calls until StartGame
		// restores 1.
		Time.timeScale = 0;
	}
	public void StartGame()
	{       
		IsGameStarted = true;
		InfoPanel.SetActive (false);
		ZoomSlider.gameObject.SetActive (true);
		BulletBaseContainer.SetActive (true);
		InfoButton.SetActive (!LevelMngr.ActiveMissionGroup.ShowTarget);
		Time.timeScale = 1f;
		// Cancelling the pending freeze stops an early start from being paused 2.5 s after Awake.
		CancelInvoke ("SetTimeScaleToZero");
		// The same info panel is reused when pausing, so after the first start its button reads
		// Resume.
		InfoPanelPlayButtonText.text = LanguageManager.Instance.ActiveLanguage.Words["Resume"]; 
	}
	public void FailedMission(Enums.GameOverType type)
	{       
		// The reason text is looked up by the enum value's name in the active language's word
		// table.
		FailedPanel.GetComponent<FailHud> ().FailReasonText.text = LanguageManager.Instance.ActiveLanguage.Words[type.ToString()];              
		// A kill that fails the mission cancels the success its bullet camera has set going.
		CancelInvoke ("SucceedMission");
		// WaitForSeconds uses scaled time, so the 3 s wait stalls if timeScale is 0.
		StartCoroutine (FailPanel (3f));
	}

	/// <summary>
	/// firstEnd is static, so it keeps its value across scene reloads. When Chartboost has nothing
	/// cached, it alternates between the two ad paths on each end screen.
	/// </summary>
	static bool firstEnd = true;

    IEnumerator FailPanel(float time)
    {
        yield return new WaitForSeconds(time);
        FailedPanel.SetActive(true);
        IsGameStarted = false;
        ZoomSlider.gameObject.SetActive(false);
        BulletBaseContainer.SetActive(false);
        InfoButton.SetActive(false);

        if (Chartboost.hasInterstitial(CBLocation.GameLoopEnd))
        {
            Chartboost.showInterstitial(CBLocation.GameLoopEnd);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.GameLoopEnd);


            // When firstEnd is set, AppLovin is tried, with AdMob as the fallback; the next end
            // goes straight to AdMob.
            if (firstEnd)
            {
                firstEnd = false;

                if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                else
                {
                    AppLovin.PreloadInterstitial();
                    GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
                }

            }
            else
            {
                firstEnd = true;
                GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
            }
        }

        Debug.Log("Show Ad");
	}

	public void SucceedMission()
	{
		// While IsGameStarted is false, DelayFade keeps Update from switching the fade overlay on
		// during the 3 s wait.
		DelayFade = true;
		IsGameStarted = false;   
		// Coins are credited and the mission is saved at once, before the panel appears 3 s later.
		CoinMngr.Coin += SucceedPanel.GetComponent<SuccessHud> ().GetTotalReward ();
		LevelMngr.ActiveMission.Completed = true;
		LevelMngr.SaveGame ();
        StartCoroutine(SuccessPanel(3f));

    }

    IEnumerator SuccessPanel(float time)
    {
        yield return new WaitForSeconds(time);
        // Clearing DelayFade lets Update show the fade overlay behind the success panel.
        DelayFade = false;
        ZoomSlider.gameObject.SetActive(false);
        SucceedPanel.SetActive(true);
        BulletBaseContainer.SetActive(false);
        InfoButton.SetActive(false);

        if (Chartboost.hasInterstitial(CBLocation.GameLoopEnd))
        {
            Chartboost.showInterstitial(CBLocation.GameLoopEnd);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.GameLoopEnd);


            // Uses the same ad rotation as FailPanel, sharing the static firstEnd.
            if (firstEnd)
            {
                firstEnd = false;

                if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                else
                {
                    AppLovin.PreloadInterstitial();
                    GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
                }

            }
            else
            {
                firstEnd = true;
                GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
            }
        }

        Debug.Log("Show Ad");
    }

    public void GoToWeaponsScreen()
	{
		SoundMngr.City.Stop ();
		SoundMngr.Theme.Play ();
		SceneManager.LoadScene ("WeaponScreen");
	}
	public void GoToMissionsScreen()
	{
		SoundMngr.City.Stop ();
		SoundMngr.Theme.Play ();
		SceneManager.LoadScene ("MissionScreen");
	}
	public void RestartMissions()
	{
		// Uses the same energy rule as the mission screen. Otherwise a new run reloads PlayScene.
		if (EnergyMngr.Energy <= 0) {
			Instantiate(EnergyBuyPopup);
		} else {
			EnergyMngr.PlayGame ();
			SceneManager.LoadScene ("PlayScene");
		}		
	}

	public bool IsThereAnyTargetAlive()
	{
		// Target-tagged objects are looked up anew on each call, and each must carry a Citizen.
		// The loop scans all of them without stopping early. It returns false when there are none,
		// and true if any has IsDead false.
		Targets = GameObject.FindGameObjectsWithTag ("Target");
		Citizen citizen;
		bool result = false;
		for(int i=0; i<Targets.Length; ++i)
		{
			citizen = Targets[i].GetComponent<Citizen>();
			if(!citizen.IsDead)
			{
				result = true;
			}
		}
		return result;
	}
}
