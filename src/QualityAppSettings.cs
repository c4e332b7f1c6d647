using UnityEngine;

/// <summary>
/// Three quality settings numbered zero to two, from FAST up to HIGH.
/// </summary>
public enum QualityAppSettings
{
	FAST = 0,
	AVERAGE = 1,
	HIGH = 2
}
