/*
 * Builds the fixed catalog of cities, mission groups and missions on Awake, and restores each
 * mission's completion from PlayerPrefs. It tracks the active city, group and mission. Changing
 * city or group reselects the first uncompleted mission and raises the change events in city,
 * group, mission order. Stepping missions moves only within the active group, and SaveGame writes
 * completion back.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelsManager : MonoBehaviour
{
	public static LevelsManager Instance;

	public List<City> Cities;
	public City ActiveCity;
	public MissionGroup ActiveMissionGroup;
	public Mission ActiveMission;

	public event System.Action<City> CityChanged;
	public event System.Action<MissionGroup> MissionGroupChanged;
	public event System.Action<Mission> MissionChanged;

	void Awake ()
	{
		Instance = this;
		Cities = new List<City> {
			new City (0, "Downtown",
				new MissionGroup (0, true,
					new Mission ("First Blood", "Take out the dealer outside the cafe.", 1, 40, 100),
					new Mission ("Lunch Break", "The banker leaves his office at noon.", 2, 80, 150),
					new Mission ("Crossroads", "Stop the courier before he reaches his car.", 3, 120, 200)),
				new MissionGroup (1, false,
					new Mission ("Faceless", "Find the spy in the crowd.", 2, 50, 150),
					new Mission ("Last Call", "The boss walks out of the club.", 3, 150, 200))),
			new City (1, "Harbor",
				new MissionGroup (0, true,
					new Mission ("Dock Worker", "The informer waits on the pier.", 1, 45, 100),
					new Mission ("Smuggler", "Hit the smuggler before his boat leaves.", 2, 100, 150)))
		};
		// Completion is read once per mission under a key built from three ids, e.g. city 0, group
		// 1, mission 0 gives "Mission_0_1_0".
		foreach (City c in Cities)
			foreach (MissionGroup g in c.MissionGroups)
				foreach (Mission m in g.Missions)
					m.Completed = PlayerPrefs.GetInt (Key (c, g, m), 0) == 1;
		ActiveCity = Cities [0];
		ActiveMissionGroup = ActiveCity.MissionGroups [0];
		UpdateSelectedMission ();
	}

	/// <summary>
	/// Mission ids restart at 0 in every group, so all three ids are needed to keep keys distinct.
	/// </summary>
	string Key (City c, MissionGroup g, Mission m)
	{
		return "Mission_" + c.Id + "_" + g.Id + "_" + m.Id;
	}

	public void NextCity ()
	{
		ChangeCity (ActiveCity.Id + 1);
	}

	public void PreviousCity ()
	{
		ChangeCity (ActiveCity.Id - 1);
	}

	/// <summary>
	/// Cities are found by Id, not list index. An Id with no city, as when stepping past either
	/// end, changes nothing and fires no event.
	/// </summary>
	void ChangeCity (int id)
	{
		City city = GetCityWithId (id);
		if (city == null)
			return;
		ActiveCity = city;
		// A new city always starts at its first group, whatever group was active before.
		ActiveMissionGroup = city.MissionGroups [0];
		UpdateSelectedMission ();
		CityChanged?.Invoke (ActiveCity);
		MissionGroupChanged?.Invoke (ActiveMissionGroup);
		MissionChanged?.Invoke (ActiveMission);
	}

	public void ChangeMissionGroup (int id)
	{
		// Group ids are searched only within the active city; an unknown id is ignored.
		MissionGroup group = ActiveCity.MissionGroups.Find (g => g.Id == id);
		if (group == null)
			return;
		ActiveMissionGroup = group;
		UpdateSelectedMission ();
		MissionGroupChanged?.Invoke (ActiveMissionGroup);
		MissionChanged?.Invoke (ActiveMission);
	}

	public void NextMission ()
	{
		ChangeMission (ActiveMission.Id + 1);
	}

	public void PreviousMission ()
	{
		ChangeMission (ActiveMission.Id - 1);
	}

	void ChangeMission (int id)
	{
		// A mission's Id is also its index in the group, as MissionGroup's constructor sets it. An
		// out-of-range id is ignored, so NextMission on the last mission does nothing.
		if (id < 0 || id >= ActiveMissionGroup.Missions.Count)
			return;
		ActiveMission = ActiveMissionGroup.Missions [id];
		MissionChanged?.Invoke (ActiveMission);
	}

	public City GetCityWithId (int id)
	{
		return Cities.Find (c => c.Id == id);
	}

	public void UpdateSelectedMission ()
	{
		List<Mission> missions = ActiveMissionGroup.Missions;
		// Picks the first mission not yet completed. When all are completed it falls back to the
		// last, e.g. index 2 in a three-mission group. An empty group would throw on index -1.
		ActiveMission = missions.Find (m => !m.Completed) ?? missions [missions.Count - 1];
	}

	/// <summary>
	/// Only completed flags are written, as 1; nothing clears a key already saved.
	/// </summary>
	public void SaveGame ()
	{
		foreach (City c in Cities)
			foreach (MissionGroup g in c.MissionGroups)
				foreach (Mission m in g.Missions)
					if (m.Completed)
						PlayerPrefs.SetInt (Key (c, g, m), 1);
		PlayerPrefs.Save ();
	}
}

public class City
{
	public int Id;
	public string Name;
	public List<MissionGroup> MissionGroups;

	public City (int id, string name, params MissionGroup[] groups)
	{
		Id = id;
		Name = name;
		MissionGroups = new List<MissionGroup> (groups);
	}
}

public class MissionGroup
{
	public int Id;
	public bool ShowTarget;
	public List<Mission> Missions;

	public MissionGroup (int id, bool showTarget, params Mission[] missions)
	{
		Id = id;
		ShowTarget = showTarget;
		Missions = new List<Mission> (missions);
		// Ids come from position, so the i-th mission passed in gets Id i.
		for (int i = 0; i < missions.Length; i++)
			missions [i].Id = i;
	}
}

public class Mission
{
	public int Id;
	public string Name;
	public string Description;
	public int EnergyConsume;
	public int Health;
	public bool Completed;
	public Reward FirstReward;
	public Reward ReplayReward;

	public Mission (string name, string description, int energyConsume, int health, int reward)
	{
		Name = name;
		Description = description;
		EnergyConsume = energyConsume;
		Health = health;
		FirstReward = new Reward (reward);
		// Replays pay a third of the first reward, rounded down by integer division: 100 gives 33
		// and 150 gives 50.
		ReplayReward = new Reward (reward / 3);
	}
}

public class Reward
{
	public int Coin;

	public Reward (int coin)
	{
		Coin = coin;
	}
}
