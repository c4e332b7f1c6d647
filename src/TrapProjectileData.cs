using UnityEngine;

/// <summary>
/// How a DartLauncher fires: once or in a loop, after a first delay, every launchFrequency
/// seconds, at projectileSpeed.
/// </summary>
[System.Serializable]
public class TrapProjectileData
{
	public TrapProjectileLoopType loopType;
	public float delayBeforeLaunch;
	public float launchFrequency = 1f;
	public float projectileSpeed = 5f;
}
