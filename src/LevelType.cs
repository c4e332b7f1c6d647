using UnityEngine;

/// <summary>
/// Three level kinds with explicit values: LEVEL zero, BOSS one, BONUS two.
/// </summary>
public enum LevelType
{
	LEVEL = 0,
	BOSS = 1,
	BONUS = 2
}
