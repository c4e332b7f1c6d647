using UnityEngine;

/// <summary>
/// Colours of a SpriteTweenColor area and the length of the tint in seconds.
/// </summary>
[System.Serializable]
public class SpriteTweenColorData
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float tweenDuration = 1f;
}
