using UnityEngine;

/// <summary>
/// Five runner kinds, numbered implicitly from zero with MARCUS_START first.
/// </summary>
public enum RunnerType
{
	MARCUS_START,
	MARCUS,
	MONKEY,
	FROG,
	CLOUD
}
