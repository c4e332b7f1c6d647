/*
 * Plays clips on one AudioSource supplied by Init, which must run before any other call. Clips are
 * either assigned directly or looked up by id in a ClipAudio table. In music mode the first clip
 * of an entry plays with the stored loop flag; otherwise a random clip from the entry plays as a
 * one-shot.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    AudioSource audioSource;
    ClipAudio[] clipAudios;
    bool isMusicController;
    bool loops;

    public void Init(ClipAudio[] clips, AudioSource source, bool musicController, bool loops)
    {
        audioSource = source;
        clipAudios = clips;
        isMusicController = musicController;
        this.loops = loops;
    }

    public void setLoop(bool b)
    {
        audioSource.loop = b;
    }

    public bool play(string id, bool stopCurrent)
    {
        if (stopCurrent)
            stopClip();
        return play(id);
    }

    public bool playClip(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
        // This always reports success, so the check in MusicController.playSound passes whenever
        // the clip differs.
        return true;
    }

    public bool play(string id)
    {
        ClipAudio clipAudio = getClip(id);
        if (clipAudio != null)
        {
            if (isMusicController)
            {
                audioSource.loop = loops;
                audioSource.clip = clipAudio.audioClips[0];
                audioSource.Play();
                return true;
            }
            else
            {
                // An entry with no clips plays nothing and falls through to return false.
                if (clipAudio.audioClips.Length > 0)
                {
                    int rdm = UnityEngine.Random.Range(0, clipAudio.audioClips.Length);
                    audioSource.PlayOneShot(clipAudio.audioClips[rdm]);
                    // A one-shot returns false even though it plays, so true means a music clip
                    // was started.
                    return false;
                }
            }
        }
        else
        {
            Debug.Log("[ERR]can't find clip for id : " + id);
        }
        return false;
    }

    public ClipAudio getClip(string id)
    {
        ClipAudio clip = null;
        // The search is linear: the first entry with a matching id wins, and null is returned when
        // none match.
        for (int i = 0; i < clipAudios.Length; i++)
        {
            if (id == clipAudios[i].id)
            {
                clip = clipAudios[i];
                break;
            }
        }
        return clip;
    }

    /// <summary>
    /// Returns true when the source's assigned clip belongs to the id's entry, whether or not it is
    /// playing; IsPlayingClip(string) also requires isPlaying.
    /// </summary>
    public bool IsProcessingSound(string id)
    {
        ClipAudio clipAudio = getClip(id);
        bool b = false;
        if (clipAudio != null)
        {
            for (int i = 0; i < clipAudio.audioClips.Length; i++)
            {
                if (clipAudio.audioClips[i] == audioSource.clip && clipAudio.id == id)
                {
                    b = true;
                    break;
                }
            }
        }
        return b;
    }

    public bool IsPlayingClip(string id)
    {
        ClipAudio clipAudio = getClip(id);
        bool b = false;
        if (clipAudio != null && audioSource.isPlaying)
        {
            for (int i = 0; i < clipAudio.audioClips.Length; i++)
            {
                if (clipAudio.audioClips[i] == audioSource.clip && clipAudio.id == id)
                {
                    b = true;
                    break;
                }
            }
        }
        return b;
    }

    public bool IsPlayingClip(AudioClip clip)
    {
        // Only the assigned clip is compared, so a paused source still counts as playing it.
        return audioSource.clip == clip;
    }

    public void stopClip()
    {
        audioSource.Stop();
        // Clearing the clip makes IsPlayingClip(AudioClip) false afterward, so the same track can
        // be started again.
        audioSource.clip = null;
    }
}
