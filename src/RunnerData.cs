using UnityEngine;

/// <summary>
/// Numbers of the player held by the scene: hearts at the start of a life and the delay after a
/// hit during which the player cannot be hurt again.
/// </summary>
[System.Serializable]
public class RunnerData
{
	public int startHealth = 3;
	public float hitCooldown = 0.5f;
}
