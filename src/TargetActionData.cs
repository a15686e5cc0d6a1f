/*
 * One route step: the action type, the wait length, and whether the target may die during it.
 */
using UnityEngine;

public class TargetActionData : MonoBehaviour
{
	public float Time;
	public Enums.Action Type;
	public bool CanDie = true;
}
