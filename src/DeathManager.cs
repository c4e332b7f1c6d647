using UnityEngine;

/// <summary>
/// Holds whether the player is dead; PlayerController sets it on the last heart and clears it on
/// respawn.
/// </summary>
public class DeathManager : MonoBehaviour
{
	[HideInInspector]
	public bool isDead;
}
