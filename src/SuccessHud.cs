/*
 * Shows and returns the active mission's coin reward: the replay amount once the mission is
 * completed, otherwise the first reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessHud : MonoBehaviour
{
	public Text RewardText;

	public int GetTotalReward ()
	{
		Mission mission = LevelsManager.Instance.ActiveMission;
		int reward = mission.Completed ? mission.ReplayReward.Coin : mission.FirstReward.Coin;
		RewardText.text = reward.ToString ();
		return reward;
	}
}
