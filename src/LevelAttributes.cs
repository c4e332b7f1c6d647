using UnityEngine;

/// <summary>
/// The part of the level the camera may show, in world units (x, y is the bottom-left corner).
/// </summary>
public class LevelAttributes : MonoBehaviour
{
	public Rect bounds;
}
