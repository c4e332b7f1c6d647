using UnityEngine;

/// <summary>
/// Sound effects by id, from the clips table, through a SoundPlayer on this object.
/// </summary>
public class FxController : MonoBehaviour
{
	public ClipAudio[] clips = new ClipAudio[0];
	public AudioSource audioSource;
	private SoundPlayer soundPlayer;

	void Awake()
	{
		if (audioSource == null)
			audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
			audioSource = gameObject.AddComponent<AudioSource>();
		soundPlayer = GetComponent<SoundPlayer>();
		if (soundPlayer == null)
			soundPlayer = gameObject.AddComponent<SoundPlayer>();
		soundPlayer.Init(clips != null ? clips : new ClipAudio[0], audioSource, false, false);
	}

	public void PlaySound(string id, bool stopCurrent)
	{
		soundPlayer.play(id, stopCurrent);
	}

	public void PlayOneShotSound(string id)
	{
		soundPlayer.play(id);
	}
}
