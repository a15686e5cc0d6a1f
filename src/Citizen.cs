/*
 * A citizen steers its NavMeshAgent toward points at walk or run speed and takes damage from the
 * selected weapon. Unless dead, it flees to a random Spawn point.
 */
using UnityEngine;

public class Citizen : MonoBehaviour
{
	public int Health = 100;
	public bool IsDead;
	public float WalkSpeed = 1.5f;
	public float RunSpeed = 5f;

	UnityEngine.NavMeshAgent Agent {
		get { return GetComponent<UnityEngine.NavMeshAgent> (); }
	}

	// Called on the inactive prefab copy, before Awake.
	public void SetMaterial (Material material)
	{
		GetComponentInChildren<Renderer> ().material = material;
	}

	public void SetDestination (Vector3 point, Enums.Action type)
	{
		Agent.speed = type == Enums.Action.Run ? RunSpeed : WalkSpeed;
		Agent.SetDestination (point);
	}

	public void ActivateIdleState ()
	{
		Agent.ResetPath ();
	}

	public void Hit (bool isBack, bool isHeadShot)
	{
		// A headshot subtracts the whole current health, leaving exactly 0. Otherwise the selected
		// weapon's damage is subtracted, e.g. 100 - 50 = 50 with the M24.
		Health -= isHeadShot ? Health : WeaponsManager.Instance.SelectedWeapon.Damage;
		if (Health <= 0) {
			IsDead = true;
			Agent.enabled = false;
		}
	}

	public void RunForestRun ()
	{
		if (IsDead)
			return;
		GameObject[] spawns = GameObject.FindGameObjectsWithTag ("Spawn");
		SetDestination (spawns [Random.Range (0, spawns.Length)].transform.position, Enums.Action.Run);
	}
}
