using UnityEngine;

/// <summary>
/// Two trap projectile loop modes, ONCE zero and LOOP one implicitly.
/// </summary>
public enum TrapProjectileLoopType
{
	ONCE,
	LOOP
}
