using UnityEngine;

/// <summary>
/// The part of the level AutomaticScreenshot walks through, in world units.
/// </summary>
public class LevelAttributesForScreenShot : MonoBehaviour
{
	public Rect bounds;
}
