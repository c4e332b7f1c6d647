using UnityEngine;

/// <summary>
/// What hurt the player: the hitting object's tag and transform.
/// </summary>
public class HitInfo
{
	public string tag;
	public Transform source;

	public HitInfo(string tag, Transform source)
	{
		this.tag = tag;
		this.source = source;
	}
}
