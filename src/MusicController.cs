/*
 * Persistent music player. The first instance keeps its parent across scene loads, and later
 * copies destroy their parent. It picks a track from the loaded scene name, loads it from
 * Resources under "Music/", and plays it through a SoundPlayer it adds on the same AudioSource.
 * Update fades the volume toward the lower of soundControllerVolume and referenceVolume.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    #region SINGLETON PATTERN
    static MusicController instance;
    public static MusicController GetInstance()
    {
        return instance;
    }
    void Awake()
    {
        if (GetInstance() != null)
        {
            // The whole parent object is destroyed, and the method returns before instance or the
            // audio source is set.
            Destroy(gameObject.transform.parent.gameObject);
            return;
        }
        else
        {
            GameObject.DontDestroyOnLoad(gameObject.transform.parent.gameObject);
        }
        instance = this;
        audioSource = GetComponent<AudioSource>();
        audioSource.loop = loops;
        soundPlayer = gameObject.AddComponent<SoundPlayer>();
        soundPlayer.Init(null, audioSource, true, loops);
        playStageMusic();
    }
    #endregion
    SoundPlayer soundPlayer;
    string lastId;
    public bool loops = true;
    public float soundControllerVolume = 0.6f;
    public float referenceVolume = 0.6f;
    AudioSource audioSource;

    public void Pause(bool b)
    {
        if (b)
            audioSource.Pause();
        else
            audioSource.Play();
    }

    public void playStageMusic()
    {
        // The menu scenes share one track, each world's first three levels share a world track,
        // the four boss levels share one, and the fifth levels share the bonus track. Any other
        // scene name fades the music out.
        switch (Application.loadedLevelName)
        {
            case "MainMenu":
            case "Map":
            case "Credits":
                playSound("[TRACK]-Menus", true);
                break;
            case "Level-1-1":
            case "Level-1-2":
            case "Level-1-3":
                playSound("[TRACK]-Monde1", true);
                break;
            case "Level-2-1":
            case "Level-2-2":
            case "Level-2-3":
                playSound("[TRACK]-Monde2", true);
                break;
            case "Level-3-1":
            case "Level-3-2":
            case "Level-3-3":
                playSound("[TRACK]-Monde3", true);
                break;
            case "Level-4-1":
            case "Level-4-2":
            case "Level-4-3":
                playSound("[TRACK]-Monde4", true);
                break;
            case "Level-1-4 (Boss)":
            case "Level-2-4 (Boss)":
            case "Level-3-4 (Boss)":
            case "Level-4-4 (Boss)":
                playSound("[TRACK]-Boss", true);
                break;
            case "Level-1-5":
            case "Level-2-5":
            case "Level-3-5":
            case "Level-4-5":
                playSound("[TRACK]-Niveaux_bonus", true);
                break;
            default:
                stopSound();
                break;
        }
    }

    public void changeBasisVolume(float f)
    {
        referenceVolume = f;
    }

    public void playSound(string name, bool check)
    {
        lastId = name;
        AudioClip clip = Resources.Load("Music/" + name) as AudioClip;
        // Without check, the clip restarts at once at the current volume with no fade. With check,
        // it starts, resets to referenceVolume and fades in only when a different clip is
        // assigned.
        if (!check)
        {
            audioSource.Stop();
            soundPlayer.playClip(clip);
        }
        else
        {
            if (soundPlayer != null && !soundPlayer.IsPlayingClip(clip) && soundPlayer.playClip(clip))
            {
                oldVolume = 0;
                audioSource.volume = referenceVolume;
                fadeIn();
            }
        }
    }

    public void stopSound()
    {
        // Fading out is skipped when the source is already silent or stopped.
        if (audioSource != null && audioSource.volume != 0 && audioSource.isPlaying)
            fadeOut();
    }

    public void play()
    {
        if (lastId != string.Empty && soundPlayer != null)
        {
            soundPlayer.play(lastId);
        }
    }

    /// <summary>
    /// fadeTimer holds the start time of the current fade, and -1 means no fade is running.
    /// </summary>
    float fadeTimer = -1f, fadeDuration = 1f;
    float oldVolume;
    float newVolume = 1;


    public void fadeIn()
    {
        oldVolume = 0;
        audioSource.volume = oldVolume;
        // The target is the lower of the two volumes: 0.6 and 0.8 give 0.6.
        newVolume = soundControllerVolume > referenceVolume ? referenceVolume : soundControllerVolume;
        fadeTimer = Time.time;
    }

    public void fadeOut()
    {
        oldVolume = soundControllerVolume > referenceVolume ? referenceVolume : soundControllerVolume;
        newVolume = 0;
        audioSource.volume = oldVolume;
        fadeTimer = Time.time;
    }

    /// <summary>
    /// During a fade the volume is interpolated by the elapsed fraction: 0.25 s into a 1 s fade
    /// from 0 to 0.6 gives 0.15. After the duration it snaps to the target, and a fade to 0 also
    /// stops the clip and rewinds it.
    /// </summary>
    void Update()
    {
        if (fadeTimer != -1 && Time.time - fadeTimer < fadeDuration)
        {
            float rate = (Time.time - fadeTimer) / fadeDuration;
            audioSource.volume = Mathf.Lerp(oldVolume, newVolume, rate);
        }
        else
        {
            if (fadeTimer != -1 && Time.time - fadeTimer >= fadeDuration)
            {
                fadeTimer = -1;
                audioSource.volume = newVolume;
                if (newVolume == 0)
                {
                    soundPlayer.stopClip();
                    audioSource.time = 0;
                }
            }
        }
    }
}
