using UnityEngine;

/// <summary>
/// Result of a run handed to the level-complete screen: coins picked, secrets found in this run,
/// time in seconds and how many times the player was hurt.
/// </summary>
[System.Serializable]
public class EndLevelData
{
	public int nbCoins;
	public string[] knownSecrets = new string[0];
	public float achievedTime;
	public int hurtTimes;
}
