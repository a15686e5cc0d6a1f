/*
 * Builds a mission scene and keeps it populated with citizens. Awake instantiates the level prefab
 * chosen by the active city, mission group and mission, collects the spawn points, and moves the
 * player onto the PlayerPos marker. Start then creates one target body per TargetData marker and
 * reserves each target's material. It fills the initial spawn points with citizens and adds
 * another citizen every 5 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{
	GameObject[] SpawnPoints;
	GameObject[] InitialSpawnPoints;
	GameObject[] Targets;

	GameObject Player;
	GameObject PlayerPos;

	public Material[] Materials;
	Material[] CitizenMaterials;

	void Awake ()
	{
		LevelsManager levelMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<LevelsManager> ();

		Instantiate (Resources.Load ("Levels/" + levelMngr.ActiveCity.Id + "/" + levelMngr.ActiveMissionGroup.Id + "/" + levelMngr.ActiveMission.Id) as GameObject);

		SpawnPoints = GameObject.FindGameObjectsWithTag ("Spawn"); 
		Player = GameObject.FindGameObjectWithTag ("Player");
		PlayerPos = GameObject.FindGameObjectWithTag ("PlayerPos");
		Player.transform.position = PlayerPos.transform.position;
		Player.transform.rotation = PlayerPos.transform.rotation;
		InitialSpawnPoints = GameObject.FindGameObjectsWithTag ("InitialS"); 
	}

	void Start ()
	{
		Targets = GameObject.FindGameObjectsWithTag ("TargetData");

		for (int i = 0; i < Targets.Length; i++) {
			GameObject obj = Instantiate (Resources.Load ("Citizen/tall-l") as GameObject);
			obj.tag = "Target";
			Targets [i].GetComponent<TargetScript> ().SetTargetObject (obj);
			int targetMatIndex = Targets [i].GetComponent<TargetScript> ().MaterialIndex;
			obj.GetComponent<Citizen> ().SetMaterial (Materials [targetMatIndex]);
			// Clearing the slot marks the material as taken by a target, so the compaction below
			// skips it.
			Materials [targetMatIndex] = null;
		}

		CitizenMaterials = new Material[Materials.Length - Targets.Length];

		// Copies the remaining non-null materials in order. For example, 5 materials with targets
		// on indices 1 and 3 leave materials 0, 2 and 4 for citizens.
		for (int i = 0, j = 0; i < CitizenMaterials.Length; i++) {
			while (Materials [j] == null)
				j++;
			CitizenMaterials [i] = Materials [j++];
		}

		for (int i = 0; i < InitialSpawnPoints.Length; i++) {
			CreateCitizen (InitialSpawnPoints [i].transform.position);
		}

		InvokeRepeating ("Spawn", 5, 5);
	}

	void Spawn ()
	{
		// The spawn point is chosen at random; the int overload of Range excludes its upper bound,
		// so every index is valid.
		CreateCitizen (SpawnPoints [UnityEngine.Random.Range (0, SpawnPoints.Length)].transform.position);
	}

	private void CreateCitizen (Vector3 pos)
	{
		GameObject obj = Instantiate (Resources.Load ("Citizen/tall-l") as GameObject);
		obj.transform.position = pos;
		obj.GetComponent<Citizen> ().SetMaterial (CitizenMaterials [UnityEngine.Random.Range (0, CitizenMaterials.Length)]);
		obj.SetActive (true);
	}

	void Update ()
	{
	}
}
