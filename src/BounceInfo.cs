using UnityEngine;

/// <summary>
/// A bounce handed to the hero: the pad's collider (the hero snaps to its x) and the vertical
/// velocity to launch with.
/// </summary>
public class BounceInfo
{
	public Collider2D myCollider;
	public float forceToApply;
}
