using UnityEngine;

/// <summary>
/// Numbers of the player held by the scene: hearts at the start of a life and the hero's attack
/// cooldown, the least time between two hits of the hit button.
/// </summary>
[System.Serializable]
public class RunnerData
{
	public int startHealth = 3;
	public float hitCooldown = 0.5f;
}
