/*
 * Shows the mission picker. It mirrors the city, mission group and mission held by the shared
 * LevelsManager, and refreshes labels and buttons whenever that manager raises its change events.
 * The navigation buttons only ask the manager to move, and the screen reacts through those events.
 * OnDestroy removes the handlers so the manager does not call into a destroyed screen. Each city
 * change loads that city's map from Resources and slides it into place, then removes the older
 * maps once it arrives. Starting a mission needs energy above zero, otherwise the buy popup opens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionScreenController : MonoBehaviour
{
	public Button CityBack;
	public Button CityNext;
	public Button LevelBack;
	public Button LevelNext;
	public Button StartBtn;
	public Button DamageRecommendedBtn;
	public Text CitySelect;
	public Text LevelHeader;
	public Text LevelNumberText;
	public Text MissionDescription;
	public Text EnergyConsumeText;
	public Text RewardCoinText;
	public Text CompletedText;
	public GameObject MapLayer;
	public GameObject EnergyBuyPopup;
	public GameObject DamageAlertPopup;
	public GameObject MissionDetail;
	LevelsManager LevelsMngr;
	ArrayList Maps = new ArrayList();
	City ActiveCity;
	MissionGroup ActiveMissionGroup;
	Mission ActiveMission;

	GameObject LastMap;
	bool TweenMap = false;
	EnergyManager EnergyMngr;

	void Start()
	{
		LevelsMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<LevelsManager> ();
		EnergyMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<EnergyManager> ();
		LevelsMngr.UpdateSelectedMission ();
		UpdateCity (LevelsMngr.ActiveCity);
		// The group must be set before UpdateMission runs, because that method reads
		// ActiveMissionGroup.Missions.Count for the level counter.
		UpdateMissionGroup (LevelsMngr.ActiveMissionGroup);
		UpdateMission (LevelsMngr.ActiveMission);
		LevelsMngr.MissionChanged += UpdateMission;
		LevelsMngr.MissionGroupChanged += UpdateMissionGroup;
		LevelsMngr.CityChanged += UpdateCity;
	}

	public void NextCity()
	{
		LevelsMngr.NextCity ();
	}
	public void DamageRecommendedBtnClicked()
	{
		Instantiate(DamageAlertPopup);
	}
	public void PreviousCity()
	{
		LevelsMngr.PreviousCity ();
	}
	public void NextMission()
	{
		LevelsMngr.NextMission ();
	}
	public void PreviousMission()
	{
		LevelsMngr.PreviousMission ();
	}
	public void ChangeMissionGroup(int id)
	{
		LevelsMngr.ChangeMissionGroup (id);
	}

	void UpdateButtons()
	{
		// Neighbouring cities are probed at Id + 1 and Id - 1; an arrow is disabled when that
		// lookup returns null.
		CityNext.interactable = LevelsMngr.GetCityWithId (ActiveCity.Id + 1) != null;
		CityBack.interactable = LevelsMngr.GetCityWithId (ActiveCity.Id - 1) != null;
		// Missions are indexed by Id within the group. With 5 missions, Next is enabled for Ids 0
		// to 3 and Back for Ids 1 to 4.
		LevelBack.interactable = ActiveMission.Id > 0;
		LevelNext.interactable = ActiveMissionGroup.Missions.Count > ActiveMission.Id + 1;
		// The warning button shows when the mission's Health exceeds the selected weapon's Damage.
		DamageRecommendedBtn.gameObject.SetActive (LevelsMngr.ActiveMission.Health  > WeaponsManager.Instance.SelectedWeapon.Damage);
	}

	void UpdateCity(City city)
	{

		ActiveCity = city;
		CitySelect.text = ActiveCity.Name;
		// Mission details are hidden while the city with Id 1 is active.
		MissionDetail.SetActive (ActiveCity.Id != 1);

		GameObject map = Instantiate(Resources.Load("Maps/" + ActiveCity.Name) as GameObject);
		map.transform.SetParent(MapLayer.transform);
		// The first map sits at the origin. Each later map is placed 994 units right of the newest
		// one in Maps, and Update then slides it to the origin.
		map.transform.localPosition = (Maps.Count == 0) ? Vector3.zero : ((GameObject)Maps[Maps.Count-1]).transform.localPosition + new Vector3(994, 0, 0);
		map.transform.localScale = Vector3.one;
		Maps.Add(map);
		LastMap = map;
		TweenMap = true;
	}


	void Update()
	{
		// Start is open for a group's first mission, or when the mission at the previous index is
		// Completed. It is recomputed every frame, so it follows changes without an event.
		StartBtn.interactable = ActiveMission.Id == 0 || ActiveMissionGroup.Missions[ActiveMission.Id-1].Completed;
		if (TweenMap) 
		{
			if(Vector3.Distance(LastMap.transform.localPosition,Vector3.zero) > 1)
			{
				// Lerping by deltaTime * 5 closes a share of the remaining gap each frame, so the
				// slide eases out. It stops once the map is within 1 unit of the origin.
				LastMap.transform.localPosition = Vector3.Lerp(LastMap.transform.localPosition,Vector3.zero, Time.deltaTime * 5);
				// Every older map is kept 990 units left of the map after it, so the chain scrolls
				// out together with the new one.
				for(int i = 0; i < Maps.Count-1; ++i)
				{
					((GameObject)Maps[i]).transform.localPosition = ((GameObject)Maps[i+1]).transform.localPosition - new Vector3(990, 0, 0);
				}
			}
			else
			{
				TweenMap = false;
				LastMap.transform.localPosition = Vector3.zero;
				// When the slide ends, every map but the newest is destroyed, leaving one entry to
				// place the next map against.
				while(Maps.Count > 1)
				{
					GameObject go = Maps[0] as GameObject;
					Maps.RemoveAt(0);
					GameObject.Destroy(go);                                   
				}                   
			}
		}
	}

	void UpdateMissionGroup(MissionGroup missionGroup)
	{
		ActiveMissionGroup = missionGroup;
	}

	void UpdateMission(Mission mission)
	{
		ActiveMission = mission;  
		LevelHeader.text = ActiveMission.Name;
		MissionDescription.text = ActiveMission.Description;
		// Ids are zero-based: Id 2 in a 5-mission group shows 3/5.
		LevelNumberText.text = (ActiveMission.Id + 1) + "/" + ActiveMissionGroup.Missions.Count;
		EnergyConsumeText.text = ActiveMission.EnergyConsume.ToString();
		// Completed missions show the replay reward, and others show the first-time reward.
		RewardCoinText.text = (ActiveMission.Completed)?ActiveMission.ReplayReward.Coin.ToString():ActiveMission.FirstReward.Coin.ToString();
		CompletedText.gameObject.SetActive (ActiveMission.Completed);
		UpdateButtons ();
	}

	public void BackClicked()
	{
		SceneManager.LoadScene ("WeaponScreen");
	}
	public void StartGame()
	{
		// At zero or negative energy the buy popup opens. Otherwise EnergyMngr.PlayGame runs
		// before PlayScene loads.
		if (EnergyMngr.Energy <= 0) {
			Instantiate(EnergyBuyPopup);
		} else {
			EnergyMngr.PlayGame ();
			SceneManager.LoadScene ("PlayScene");
		}
	}

	void OnDestroy()
	{
		LevelsMngr.MissionChanged -= UpdateMission;
		LevelsMngr.MissionGroupChanged -= UpdateMissionGroup;
		LevelsMngr.CityChanged -= UpdateCity;  
	}
}
