/*
 * Drives one target along its Route of action points. GameController passes in the spawned body
 * through SetTargetObject, which also sets its health from the active mission. Update then starts
 * the next action whenever none is running, and ends walk and run actions once the agent has
 * arrived and stopped. Running past the end of the route fails the mission as an escape.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TargetScript : MonoBehaviour
{
	public GameObject[] Route;
	int NextActionIndex;
	bool InAction;
	GameObject TargetObj;
	bool IsStarted;
	Citizen CitizenScript;
	UnityEngine.NavMeshAgent NaviMesh;
	bool IsWalking;
	bool IsDead;
	bool TargetEscaped;
	PlayScreenController PlayScrnCtrl;

	public int MaterialIndex;

	TargetActionData actionData;

	public void SetTargetObject (GameObject targetObj)
	{
		TargetObj = targetObj;
		CitizenScript = TargetObj.GetComponent<Citizen> ();
		NaviMesh = TargetObj.GetComponent<UnityEngine.NavMeshAgent> ();
		IsStarted = true;
		CitizenScript.Health = LevelsManager.Instance.ActiveMission.Health;
    }

	void Start ()
	{
        PlayScrnCtrl = GameObject.FindGameObjectWithTag ("PlayScreenController").GetComponent<PlayScreenController> ();
	}

	void ChangeAction ()
	{	
		if (InAction || TargetEscaped || IsDead)
			return;
		
		if (NextActionIndex >= Route.Length) {
			// This is guarded by TargetEscaped, so the mission fails only once and the body is
			// destroyed only once.
			TargetEscaped = true;
			PlayScrnCtrl.FailedMission (Enums.GameOverType.Escaped);
			Destroy (TargetObj);
            return;
		}

		IsWalking = false;
		GameObject action = Route [NextActionIndex++];
		actionData = action.GetComponent<TargetActionData> ();
		InAction = true;
		switch (actionData.Type) {
		case Enums.Action.Spawn:
			// Spawn completes immediately, so the next action starts on the following frame.
			TargetObj.transform.position = actionData.transform.position;
			TargetObj.SetActive (true);
			InAction = false;
			break;
		case Enums.Action.Walk:
			CitizenScript.SetDestination (action.transform.position, Enums.Action.Walk);
			IsWalking = true;
			break;
		case Enums.Action.Run:
			CitizenScript.SetDestination (action.transform.position, Enums.Action.Run);
			IsWalking = true;
			break;
		case Enums.Action.Wait:
			CitizenScript.ActivateIdleState ();
			Invoke ("FinishWaitAction", actionData.Time);
			break;
		}		
	}

	public void Escape ()
	{
		// Clearing InAction makes the next Update start the last route point at once. With 5
		// points, the target jumps to index 4, runs there, and then escapes.
		InAction = false;
		NextActionIndex = Route.Length-1;
		GameObject action = Route [NextActionIndex];
		// Changes the shared component on the route point itself, not a copy; the current action
		// stays in actionData until the next one starts, so a death is judged by the action it
		// happened in.
		action.GetComponent<TargetActionData> ().Type = Enums.Action.Run;
	}

	void FinishWaitAction ()
	{
		InAction = false;
	}

	void Update ()
	{
		// Checked before the early return so a death during a no-die action is reported, once.
		if (CitizenScript.IsDead && !actionData.CanDie && !IsDead) {
			IsDead = true;
			PlayScrnCtrl.FailedMission (Enums.GameOverType.Timing);
		}

		if (!IsStarted || CitizenScript.IsDead || TargetEscaped)
			return;

		if (!InAction)
			ChangeAction ();
		else if (IsWalking && !NaviMesh.pathPending && NaviMesh.enabled && NaviMesh.remainingDistance <= NaviMesh.stoppingDistance) {
			if (!NaviMesh.hasPath || NaviMesh.velocity.sqrMagnitude == 0f)
				InAction = false; 	
		}

	}
}
