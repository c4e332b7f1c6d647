using UnityEngine;

public class UmengManager : MonoBehaviour
{
    #region properties
    /// <summary>
    /// Starts true because Awake has already resumed the session, so the first pause event pauses
    /// it.
    /// </summary>
    private bool isPause = true;
    #endregion

    void Awake()
    {
        // Persists across scene loads, so the session is opened only once per launch.
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
    }

    void OnApplicationPause(bool pause)
    {
        // The engine also sends a not-paused event at startup, after Awake has resumed the
        // session, so only an event that changes the state is reported.
        if(pause != isPause)
            return;
        if(isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        }
        isPause = !isPause;
    }

    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
