using UnityEngine;

/// <summary>
/// Seconds between the player's entry and the platform breaking.
/// </summary>
[System.Serializable]
public class DestroyPlatformData
{
	public float destroyDelay = 0.5f;
}
