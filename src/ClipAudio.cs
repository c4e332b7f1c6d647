using UnityEngine;

/// <summary>
/// One entry of a sound table: an id and the clips that can play for it.
/// </summary>
[System.Serializable]
public class ClipAudio
{
	public string id;
	public AudioClip[] audioClips;
}
