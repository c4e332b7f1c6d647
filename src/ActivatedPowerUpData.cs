using UnityEngine;

/// <summary>
/// A power-up bought for the coming run, at the player's upgrade level of it.
/// </summary>
[System.Serializable]
public class ActivatedPowerUpData
{
	public bool activated;
	public int level;
}
