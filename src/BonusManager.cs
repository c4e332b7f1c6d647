using UnityEngine;

/// <summary>
/// Receives a picked Bonus and turns the player into its runner type. Keep it on another object
/// than the CoinManager: both answer the message PicksUp.
/// </summary>
public class BonusManager : MonoBehaviour
{
	public void PicksUp(RunnerType runnerType)
	{
		PlayerController.GetInstance().SendMessage("ChangeRunningType", runnerType);
	}
}
