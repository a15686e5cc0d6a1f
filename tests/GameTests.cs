/*
 * Plays the game through its host the way a player would. Each test opens a scene, or lets the
 * start scene run, then sends text commands that pass time, set input axes or UI fields, or call
 * controller methods. Afterwards it checks scene names, component state, currency balances and the
 * captured console log. xUnit builds a new instance, with its own Host and StringWriter, for every
 * test method. The Engine, Time, Input, PlayerPrefs and Console state these tests touch is static,
 * so tests must run one at a time, as the assembly attribute sets.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test drives the example host as a player would.</summary>
public class GameTests
{
	readonly Host Game = new Host ();
	/// <summary>
	/// Receives everything written to the console, including Debug.Log, Debug.LogError and
	/// Application.OpenURL output. Tests search this text for billing requests, opened addresses
	/// and ad notices.
	/// </summary>
	readonly StringWriter Out = new StringWriter ();

	public GameTests ()
	{
		// Console output is process-wide, so this per-instance redirect only works because tests
		// never run in parallel.
		Console.SetOut (Out);
	}

	/// <summary>
	/// Passes each command to the host in order. The forms used here are "wait seconds", "axis name
	/// value", "set Class.Field value" and "Class.Method" with an optional argument.
	/// </summary>
	void Run (params string[] commands)
	{
		foreach (string command in commands)
			Game.Run (command);
	}

	/// <summary>
	/// Engine.Load destroys every old root that is not kept, builds the new scene, and calls Awake
	/// and then Start right away. The 0.1 s wait then advances game time, so Update and timed work
	/// can run before any assertion.
	/// </summary>
	void Open (string scene)
	{
		Engine.Load (scene);
		Run ("wait 0.1");
	}

	/// <summary>
	/// The mission index selects from the active mission group and is chosen before the scene
	/// loads; for example, Play(1) plays the group's second mission. StartGame is pressed only
	/// after the scene is up, and the half-second wait lets play begin.
	/// </summary>
	void Play (int mission = 0)
	{
		LevelsManager.Instance.ActiveMission = LevelsManager.Instance.ActiveMissionGroup.Missions [mission];
		Open ("PlayScene");
		Run ("PlayScreenController.StartGame", "wait 0.5");
	}

	/// <summary>
	/// Finds a component through the host by its type name. The tests read a null result as the
	/// popup or screen having closed.
	/// </summary>
	static T Get<T> () where T : Component
	{
		return (T)Host.Newest (typeof (T).Name);
	}

	/// <summary>
	/// Uses the first active object with the tag. If there is none, FindGameObjectWithTag gives
	/// null and the GetComponent call throws NullReferenceException.
	/// </summary>
	static T Tagged<T> (string tag)
	{
		return GameObject.FindGameObjectWithTag (tag).GetComponent<T> ();
	}

	/// <summary>
	/// The three balances live on managers attached to the object tagged MainScripts. Tests assign
	/// them to fund or drain the player between commands, sometimes before Open, as the exchange
	/// test does with five diamonds.
	/// </summary>
	static int Coins { get { return Tagged<CoinManager> ("MainScripts").Coin; } set { Tagged<CoinManager> ("MainScripts").Coin = value; } }
	static int Diamonds { get { return Tagged<DiamondManager> ("MainScripts").Diamond; } set { Tagged<DiamondManager> ("MainScripts").Diamond = value; } }
	static int Energy { get { return Tagged<EnergyManager> ("MainScripts").Energy; } set { Tagged<EnergyManager> ("MainScripts").Energy = value; } }

	/// <summary>
	/// No scene is opened here, so the test expects the host to start in Splash. The scene must
	/// still be Splash at 2.9 s and MainMenu by 3.1 s. LoadScene only takes effect at the end of a
	/// frame.
	/// </summary>
	[Fact]
	public void SplashLoadsTheMainMenuAfterThreeSeconds ()
	{
		Run ("wait 2.9");
		Assert.Equal ("Splash", Engine.ActiveScene);
		Run ("wait 0.2");
		Assert.Equal ("MainMenu", Engine.ActiveScene);
	}

	/// <summary>
	/// The test expects the click to close the bottom-menu animator within 0.3 s while the scene
	/// stays MainMenu. The WeaponScreen load must then come within the next 0.3 s.
	/// </summary>
	[Fact]
	public void MainMenuOpensAndItsWeaponsButtonClosesItThenLoadsTheWeaponScreen ()
	{
		Open ("MainMenu");
		MainMenuController menu = Get<MainMenuController> ();
		Assert.True (menu.BottomMenuAC.GetBool ("IsOpen"));
		Assert.False (menu.BackBtn.activeSelf);
		Run ("MainMenuController.WeaponScreenBtnClicked", "wait 0.3");
		Assert.False (menu.BottomMenuAC.GetBool ("IsOpen"));
		Assert.Equal ("MainMenu", Engine.ActiveScene);
		Run ("wait 0.3");
		Assert.Equal ("WeaponScreen", Engine.ActiveScene);
	}

	/// <summary>
	/// A music slider value of 0.4 is expected on both the City and Theme sources, and a sound
	/// value of 0.2 on Shoot. A blood slider of 0.5 must leave blood off, while 1 turns it on.
	/// </summary>
	[Fact]
	public void SettingsSlidersSetTheVolumesAndTheBlood ()
	{
		Open ("MainMenu");
		Run ("MainMenuController.OpenSettingsPopup", "set SettingsPopupController.MusicVolumeObject 0.4", "set SettingsPopupController.SoundVolumeObject 0.2", "set SettingsPopupController.BloodObject 0.5");
		Assert.Equal (0.4f, SoundManager.Instance.City.volume);
		Assert.Equal (0.4f, SoundManager.Instance.Theme.volume);
		Assert.Equal (0.2f, SoundManager.Instance.Shoot.volume);
		Assert.False (SettingsManager.IS_BLOOD_ACTIVE);
		Run ("set SettingsPopupController.BloodObject 1", "SettingsPopupController.DisposePopup");
		Assert.True (SettingsManager.IS_BLOOD_ACTIVE);
		Assert.Null (Get<SettingsPopupController> ());
	}

	/// <summary>
	/// Buy attempts 1 to 6 are pressed in turn. The log must hold an unpaid buy_coins_5 request and
	/// nothing at all for buy_coins_6. InAppBtn.PurchaseCall only logs, so coins and diamonds stay
	/// at 0.
	/// </summary>
	[Fact]
	public void StoreShowsItsProductsAndBillingAnswersUnpaid ()
	{
		Open ("MainMenu");
		Run ("MainMenuController.OpenStorePopup");
		Assert.Equal ("Trunk of diamonds", Get<StorePopupController> ().PurpleHeader.text);
		Assert.Equal ("1.99$", Get<StorePopupController> ().RedPrice.text);
		for (int i = 1; i <= 6; i++)
			Run ("StorePopupController.BuyAttempt " + i);
		Assert.Contains ("buy_coins_5: not paid", Out.ToString ());
		Assert.DoesNotContain ("buy_coins_6", Out.ToString ());
		Assert.Equal (0, Coins + Diamonds);
	}

	/// <summary>
	/// Each finished video adds 10 diamonds: 10 through Unity Ads, then 20 through Vungle once
	/// Unity Ads is not ready. A skipped Unity Ads result must leave the balance at 20.
	/// </summary>
	[Fact]
	public void StoreVideoGivesTenDiamondsThroughUnityAdsOrVungle ()
	{
		Open ("MainMenu");
		Run ("MainMenuController.OpenStorePopup", "StorePopupController.WatchVideoClicked");
		Assert.Equal (10, Diamonds);
		Advertisement.Ready = false;
		Run ("StorePopupController.WatchVideoClicked");
		Assert.Equal (20, Diamonds);
		Advertisement.Ready = true;
		Advertisement.Result = ShowResult.Skipped;
		Run ("StorePopupController.WatchVideoClicked");
		Assert.Equal (20, Diamonds);
	}

	/// <summary>
	/// Exchange is 20 coins per diamond: 3 shows "60", and -3 shows "0". Typing 9 with a balance of
	/// 5 is clamped to "5" and shows "100". Exchanging then moves all 5 diamonds into 100 coins and
	/// closes the popup.
	/// </summary>
	[Fact]
	public void ExchangeShowsTwentyCoinsADiamondCappedAtTheBalance ()
	{
		Diamonds = 5;
		Open ("MainMenu");
		Run ("MainMenuController.OpenStorePopup", "StorePopupController.GoExchange", "set ExchangePopup.DiamondIF 3");
		Assert.Equal ("60", Get<ExchangePopup> ().CoinText.text);
		Run ("set ExchangePopup.DiamondIF -3");
		Assert.Equal ("0", Get<ExchangePopup> ().CoinText.text);
		Run ("set ExchangePopup.DiamondIF 9");
		Assert.Equal ("5", Get<ExchangePopup> ().DiamondIF.text);
		Assert.Equal ("100", Get<ExchangePopup> ().CoinText.text);
		Run ("ExchangePopup.Exchange");
		Assert.Equal (0, Diamonds);
		Assert.Equal (100, Coins);
		Assert.Null (Get<ExchangePopup> ());
	}

	/// <summary>
	/// Energy is expected to start at 10, so one video gives 11. A second video through Vungle,
	/// after Unity Ads stops being ready, gives 12.
	/// </summary>
	[Fact]
	public void MainMenuVideoGivesOneEnergyThroughUnityAdsOrVungle ()
	{
		Open ("MainMenu");
		Run ("MainMenuController.WatchVideoClicked");
		Assert.Equal (11, Energy);
		Advertisement.Ready = false;
		Run ("MainMenuController.WatchVideoClicked");
		Assert.Equal (12, Energy);
	}

	/// <summary>
	/// Rating stores AlreadyRated = 1, and both store addresses must appear as opened URLs. Remove
	/// Ads must log an unpaid thisbuy_pro request. The test button is expected to take one energy,
	/// from 10 to 9.
	/// </summary>
	[Fact]
	public void RateUsMoreGamesRemoveAdsAndTheTestButton ()
	{
		Open ("MainMenu");
		Run ("MainMenuController.RateUs", "MainMenuController.MoreGame", "MainMenuController.RemoveAds", "MainMenuController.RemoveCoinTest");
		Assert.Equal (1, PlayerPrefs.GetInt ("AlreadyRated"));
		Assert.Contains ("Open URL: market://details?id=com.example.elitesniper", Out.ToString ());
		Assert.Contains ("Open URL: https://play.google.com/store/apps/developer", Out.ToString ());
		Assert.Contains ("thisbuy_pro: not paid", Out.ToString ());
		Assert.Equal (9, Energy);
	}

	/// <summary>
	/// With no coins, buying SVD must show only the SVD model, put its price of 500 on the buy
	/// button and open the store. With 600 coins the purchase leaves 100 and reveals the select
	/// button. Barrett is priced in diamonds: 60 drops to 10 while coins stay at 100. PlayScene
	/// must then spawn the equipped SVD with 8 rounds.
	/// </summary>
	[Fact]
	public void WeaponListBuysByPriceTypeOrOpensTheStoreAndSelectsForTheMission ()
	{
		Open ("WeaponScreen");
		WeaponListController list = Get<WeaponListController> ();
		Run ("WeaponListController.WeaponSelected SVD", "WeaponListController.BuySelectedWeapon");
		Assert.True (Get<WeaponsScreenController> ().WeaponModels.transform.Find ("SVD").gameObject.activeSelf);
		Assert.False (Get<WeaponsScreenController> ().WeaponModels.transform.Find ("M24").gameObject.activeSelf);
		Assert.Equal ("500", list.BuyBtn.GetComponentInChildren<Text> ().text);
		Assert.NotNull (Get<StorePopupController> ());
		Coins = 600;
		Run ("WeaponListController.BuySelectedWeapon", "WeaponListController.WeaponSelected SVD");
		Assert.Equal (100, Coins);
		Assert.True (list.SelectBtn.gameObject.activeSelf);
		Run ("WeaponListController.ChangeWeapon");
		Diamonds = 60;
		Run ("WeaponListController.WeaponSelected Barrett", "WeaponListController.BuySelectedWeapon");
		Assert.Equal (10, Diamonds);
		Assert.Equal (100, Coins);
		Open ("PlayScene");
		Assert.Equal ("SVD", GameObject.FindGameObjectWithTag ("Weapon").name);
		Assert.Equal (8, Tagged<PlayerShooting> ("WeaponBarrel").BulletCount);
	}

	/// <summary>
	/// Upgrade 1 must show damage "50 +10" at a price of 100, and the camera must face the M24's
	/// Ammo part to within 0.001. Buying takes 550 to 450 coins and damage to 60. The next two
	/// attempts must open the store at some point. With 300 coins, a last buy must reach 80,
	/// disable the ammo button and keep the clip button usable.
	/// </summary>
	[Fact]
	public void UpgradesShowTheirGainsAndApplyThemUntilNoLevelIsLeft ()
	{
		Coins = 550;
		Open ("WeaponScreen");
		UpgradeMenuControler menu = Get<UpgradeMenuControler> ();
		Run ("UpgradeMenuControler.ShowUpgradeInfo 1");
		Assert.Equal ("50 +10", menu.StatController.DamageText.text);
		Assert.Equal ("100", menu.BuyBtn.GetComponentInChildren<Text> ().text);
		Transform camera = Get<WeaponsScreenController> ().ScreenCamera.transform;
		Vector3 toPart = Get<WeaponsScreenController> ().WeaponModels.transform.Find ("M24").Find ("Ammo").position - camera.position;
		Assert.True (Vector3.Distance (camera.forward, toPart.normalized) < 0.001f);
		Run ("UpgradeMenuControler.BuyUpgrade");
		Assert.Equal (450, Coins);
		Assert.Equal ("60", menu.StatController.DamageText.text);
		Run ("UpgradeMenuControler.ShowUpgradeInfo 1", "UpgradeMenuControler.BuyUpgrade", "UpgradeMenuControler.ShowUpgradeInfo 1", "UpgradeMenuControler.BuyUpgrade");
		Assert.NotNull (Get<StorePopupController> ());
		Coins = 300;
		Run ("UpgradeMenuControler.BuyUpgrade");
		Assert.Equal ("80", menu.StatController.DamageText.text);
		Assert.False (menu.AmmoBtn.interactable);
		Assert.True (menu.ClipBtn.interactable);
	}

	[Fact]
	public void WeaponScreenLeadsOnToTheMissionsAndBackToTheMenu ()
	{
		Open ("WeaponScreen");
		Run ("WeaponsScreenController.MissionScreenBtnClicked");
		Assert.Equal ("MissionScreen", Engine.ActiveScene);
		Run ("MissionScreenController.BackClicked", "WeaponsScreenController.BackClicked");
		Assert.Equal ("MainMenu", Engine.ActiveScene);
	}

	/// <summary>
	/// Moving to the last city must rename the selector, hide the mission detail and leave only the
	/// back arrow usable. MapLayer holds the old and new maps during the slide, and only one
	/// remains after 2 s.
	/// </summary>
	[Fact]
	public void MissionScreenSlidesInTheNextCitysMap ()
	{
		Open ("MissionScreen");
		MissionScreenController screen = Get<MissionScreenController> ();
		Run ("MissionScreenController.NextCity");
		Assert.Equal ("Harbor", screen.CitySelect.text);
		Assert.False (screen.MissionDetail.activeSelf);
		Assert.False (screen.CityNext.interactable);
		Assert.True (screen.CityBack.interactable);
		Assert.Equal (2, screen.MapLayer.transform.childCount);
		Run ("wait 2");
		Assert.Equal (1, screen.MapLayer.transform.childCount);
		Run ("MissionScreenController.PreviousCity");
		Assert.Equal ("Downtown", screen.CitySelect.text);
		Assert.True (screen.MissionDetail.activeSelf);
	}

	/// <summary>
	/// In group 1, mission 2 of 2 ("Last Call") costs 3 energy and pays 200. It must stay locked
	/// and show the damage hint while mission 1 is incomplete. Marking mission 1 complete must show
	/// its reward of 50 and the completed label, and must unlock mission 2. The damage popup can be
	/// closed, or can lead to the arsenal.
	/// </summary>
	[Fact]
	public void MissionScreenShowsEachMissionItsLockAndItsDamageHint ()
	{
		Open ("MissionScreen");
		MissionScreenController screen = Get<MissionScreenController> ();
		Run ("MissionScreenController.ChangeMissionGroup 1", "MissionScreenController.NextMission");
		Assert.Equal ("Last Call", screen.LevelHeader.text);
		Assert.Equal ("2/2", screen.LevelNumberText.text);
		Assert.Equal ("3", screen.EnergyConsumeText.text);
		Assert.Equal ("200", screen.RewardCoinText.text);
		Assert.False (screen.StartBtn.interactable);
		Assert.True (screen.DamageRecommendedBtn.gameObject.activeSelf);
		LevelsManager.Instance.ActiveMissionGroup.Missions [0].Completed = true;
		Run ("MissionScreenController.PreviousMission");
		Assert.Equal ("50", screen.RewardCoinText.text);
		Assert.True (screen.CompletedText.gameObject.activeSelf);
		Assert.False (screen.DamageRecommendedBtn.gameObject.activeSelf);
		Run ("MissionScreenController.NextMission");
		Assert.True (screen.StartBtn.interactable);
		Run ("MissionScreenController.DamageRecommendedBtnClicked", "DamageAlertPopupScript.DisposePopup");
		Assert.Null (Get<DamageAlertPopupScript> ());
		Run ("MissionScreenController.DamageRecommendedBtnClicked", "DamageAlertPopupScript.GoToArsenal");
		Assert.Equal ("WeaponScreen", Engine.ActiveScene);
	}

	/// <summary>
	/// With no energy, starting must open the energy popup. Buying energy with no diamonds must
	/// open the store and close that popup. With 20 diamonds, a video gives 1 energy, and buying
	/// then gives 10 energy for 15 diamonds (20 to 5). With energy already at 10, buying must take
	/// nothing and keep the popup open. A start then loads PlayScene and costs 1 energy (10 to 9).
	/// </summary>
	[Fact]
	public void StartingAMissionTakesItsEnergyOrOpensTheEnergyPopup ()
	{
		Open ("MissionScreen");
		Energy = 0;
		Run ("MissionScreenController.StartGame", "EnergyBuyPopupController.BuyEnergyClicked");
		Assert.NotNull (Get<StorePopupController> ());
		Assert.Null (Get<EnergyBuyPopupController> ());
		Diamonds = 20;
		Run ("MissionScreenController.StartGame", "EnergyBuyPopupController.WatchVideoClicked");
		Assert.Equal (1, Energy);
		Run ("EnergyBuyPopupController.BuyEnergyClicked");
		Assert.Equal (10, Energy);
		Assert.Equal (5, Diamonds);
		Energy = 0;
		Diamonds = 20;
		Run ("MissionScreenController.StartGame");
		Energy = 10;
		Run ("EnergyBuyPopupController.BuyEnergyClicked");
		Assert.Equal (20, Diamonds);
		Assert.NotNull (Get<EnergyBuyPopupController> ());
		Run ("MissionScreenController.StartGame");
		Assert.Equal ("PlayScene", Engine.ActiveScene);
		Assert.Equal (9, Energy);
	}

	/// <summary>
	/// The player must stand at (0, 1.72, 0). The target wears "Citizen 0" with 40 health, and
	/// neither of the two citizens shares that look. By 3 s time must be frozen with the info panel
	/// shown. Five seconds after play, the panel must be gone and a third citizen present. Pausing
	/// must freeze time again and log an AdMob interstitial.
	/// </summary>
	[Fact]
	public void PlaySceneSetsUpTheLevelAndFreezesTimeUntilPlay ()
	{
		Open ("PlayScene");
		Assert.True (Vector3.Distance (new Vector3 (0, 1.72f, 0), GameObject.FindGameObjectWithTag ("Player").transform.position) < 0.001f);
		GameObject target = GameObject.FindGameObjectWithTag ("Target");
		Assert.Equal ("Citizen 0", target.GetComponentInChildren<Renderer> ().material.name);
		Assert.Equal (40, target.GetComponent<Citizen> ().Health);
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("Citizen").Length);
		Assert.DoesNotContain (GameObject.FindGameObjectsWithTag ("Citizen"), c => c.GetComponentInChildren<Renderer> ().material.name == "Citizen 0");
		Run ("wait 3");
		// With timeScale at 0, Time.Advance adds nothing to Time.time, so Invoke delays and
		// coroutine waits stall until play resumes.
		Assert.Equal (0, Time.timeScale);
		Assert.True (Get<PlayScreenController> ().InfoPanel.activeSelf);
		Run ("PlayScreenController.StartGame", "wait 5");
		Assert.False (Get<PlayScreenController> ().InfoPanel.activeSelf);
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("Citizen").Length);
		Run ("PlayScreenController.PauseMenu");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Get<PlayScreenController> ().InfoPanel.activeSelf);
		Assert.Contains ("AdMob interstitial shown", Out.ToString ());
	}

	/// <summary>
	/// Stability is set before the scene loads. The target camera must sit at (0, 1, 22.3). Turning
	/// right for 1 s must stop at a 30° yaw. The holder's x rotation must follow Euler(sin(2t)/1.5,
	/// sin(1.3t)/3, 0) to 5 places. A zoom of 3 must switch to the zoom camera at a field of view
	/// of 30.
	/// </summary>
	[Fact]
	public void AimTurnsWithinTheSpotLimitsTheWeaponSwaysAndTheCamerasFollow ()
	{
		WeaponsManager.Instance.SelectedWeapon.Stability = 30;
		Play ();
		Transform holder = GameObject.FindGameObjectWithTag ("Player").transform.Find ("WeaponHolder");
		Quaternion sway = holder.localRotation;
		Assert.True (Vector3.Distance (new Vector3 (0, 1, 22.3f), GameObject.FindGameObjectWithTag ("TargetCam").transform.position) < 0.01f);
		Run ("axis Horizontal 1", "wait 1", "axis Horizontal 0", "wait 3");
		Assert.Equal (30, GameObject.FindGameObjectWithTag ("Player").transform.rotation.eulerAngles.y, 0);
		Assert.NotEqual (sway, holder.localRotation);
		Assert.Equal (Quaternion.Euler (Mathf.Sin (Time.time * 2) / 1.5f, Mathf.Sin (Time.time * 1.3f) / 3, 0).x, holder.localRotation.x, 5);
		Run ("set PlayScreenController.ZoomSlider 3", "wait 1");
		Assert.True (Tagged<Camera> ("ZoomCam").enabled);
		Assert.False (Tagged<Camera> ("MainCamera").enabled);
		Assert.Equal (30, Tagged<Camera> ("ZoomCam").fieldOfView, 0);
	}

	/// <summary>
	/// Mission 2's target is tilted to with a brief downward stick press and allowed 1.5 s to
	/// settle. One shot must take its health to 30, leave it alive and attach a Blood child.
	/// </summary>
	[Fact]
	public void ABodyShotWoundsTheTargetAndBleeds ()
	{
		Play (1);
		Run ("axis Vertical -1", "wait 0.034", "axis Vertical 0", "wait 1.5", "PlayScreenController.AttemptShoot");
		Citizen target = Tagged<Citizen> ("Target");
		Assert.Equal (30, target.Health);
		Assert.False (target.IsDead);
		Assert.NotNull (target.transform.Find ("Blood"));
	}

	/// <summary>
	/// Aiming slightly left, five shots 0.4 s apart must send every citizen onto a path and the
	/// target to (30, 0, 40). The clip must be emptied from 5 rounds, which starts a reload. After
	/// 4 s the clip must hold 5 again.
	/// </summary>
	[Fact]
	public void MissedShotsSendEveryoneRunningAndAnEmptyClipReloads ()
	{
		Play ();
		Run ("axis Horizontal -1", "wait 0.1", "axis Horizontal 0", "wait 1");
		PlayerShooting gun = Tagged<PlayerShooting> ("WeaponBarrel");
		for (int i = 0; i < 5; i++)
			Run ("wait 0.4", "PlayScreenController.AttemptShoot");
		Assert.All (GameObject.FindGameObjectsWithTag ("Citizen"), c => Assert.True (c.GetComponent<NavMeshAgent> ().hasPath));
		Assert.Equal (new Vector3 (30, 0, 40), Tagged<NavMeshAgent> ("Target").destination);
		Assert.Equal (0, gun.BulletCount);
		Assert.True (Get<PlayScreenController> ().IsReloading);
		Run ("wait 4");
		Assert.Equal (5, gun.BulletCount);
		Assert.False (Get<PlayScreenController> ().IsReloading);
	}

	/// <summary>
	/// At 3 s the target must still wait at (0, 0, 20). By 6 s it must have walked to an x between
	/// 1 and 5.9. By 20 s the failure panel must report the escape.
	/// </summary>
	[Fact]
	public void TheTargetWaitsWalksRunsAndEscapesAtTheEndOfItsRoute ()
	{
		Play ();
		Transform target = GameObject.FindGameObjectWithTag ("Target").transform;
		Run ("wait 3");
		Assert.Equal (new Vector3 (0, 0, 20), target.position);
		Run ("wait 3");
		Assert.InRange (target.position.x, 1, 5.9f);
		Run ("wait 14");
		Assert.Equal ("The target escaped!", Get<PlayScreenController> ().FailedPanel.GetComponent<FailHud> ().FailReasonText.text);
		Assert.True (Get<PlayScreenController> ().FailedPanel.activeSelf);
	}

	/// <summary>
	/// The shot kills during a step marked CanDie = false. After 1 s the failure reason must
	/// already read "Wrong timing!" with the panel still hidden, and by 3.5 s the panel must show.
	/// No coins are paid, and exactly one interstitial line is logged.
	/// </summary>
	[Fact]
	public void AKillDuringAStepThatMayNotDieFailsForTimingAfterThreeSeconds ()
	{
		Play ();
		// The target is in its wait step.
		GameObject.FindGameObjectWithTag ("TargetData").GetComponent<TargetScript> ().Route [1].GetComponent<TargetActionData> ().CanDie = false;
		Run ("PlayScreenController.AttemptShoot", "wait 1");
		PlayScreenController play = Get<PlayScreenController> ();
		Assert.Equal ("Wrong timing!", play.FailedPanel.GetComponent<FailHud> ().FailReasonText.text);
		Assert.False (play.FailedPanel.activeSelf);
		Run ("wait 2.5");
		Assert.True (play.FailedPanel.activeSelf);
		Assert.False (play.SucceedPanel.activeSelf);
		Assert.Equal (0, Coins);
		Assert.Single (Out.ToString ().Split ('\n'), line => line == "AdMob interstitial shown");
	}

	/// <summary>
	/// The first shot must kill the target and switch to the bullet camera. A second shot 0.34 s
	/// later is sent while that camera runs. By 1 s the camera must be off, 100 coins paid and
	/// Mission_0_0_0 stored as 1. The success panel, with reward "100", must appear only after 3
	/// more seconds.
	/// </summary>
	[Fact]
	public void KillingTheTargetFiresTheBulletCamThenRewardsSavesAndShowsSuccess ()
	{
		Play ();
		Run ("PlayScreenController.AttemptShoot");
		Assert.True (Tagged<Citizen> ("Target").IsDead);
		Assert.True (Tagged<Camera> ("BulletCam").enabled);
		Run ("wait 0.34", "PlayScreenController.AttemptShoot", "wait 0.66");
		Assert.False (Tagged<Camera> ("BulletCam").enabled);
		Assert.Equal (100, Coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("Mission_0_0_0"));
		Assert.False (Get<PlayScreenController> ().SucceedPanel.activeSelf);
		Run ("wait 3");
		Assert.True (Get<PlayScreenController> ().SucceedPanel.activeSelf);
		Assert.Equal ("100", Get<PlayScreenController> ().SucceedPanel.GetComponent<SuccessHud> ().RewardText.text);
	}

	/// <summary>
	/// A restart must cost 1 energy (10 to 9), and with none left it must open the energy popup
	/// instead. The missions screen must be reached with the theme playing. A fresh PlayScene must
	/// lead to the weapons screen.
	/// </summary>
	[Fact]
	public void AfterAMissionPlayGoesToTheWeaponsTheMissionsOrARestart ()
	{
		Play ();
		Run ("PlayScreenController.RestartMissions");
		Assert.Equal (9, Energy);
		Energy = 0;
		Run ("PlayScreenController.RestartMissions");
		Assert.NotNull (Get<EnergyBuyPopupController> ());
		Run ("PlayScreenController.GoToMissionsScreen");
		Assert.Equal ("MissionScreen", Engine.ActiveScene);
		Assert.True (SoundManager.Instance.Theme.isPlaying);
		Open ("PlayScene");
		Run ("PlayScreenController.GoToWeaponsScreen");
		Assert.Equal ("WeaponScreen", Engine.ActiveScene);
	}
}
