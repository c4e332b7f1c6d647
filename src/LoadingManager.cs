using UnityEngine;

/// <summary>
/// Persistent singleton that loads scenes. A load in progress refuses other loads until the scene
/// is loaded or resetEvents is called; once loaded, the music controller picks the scene's track.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	static LoadingManager instance;
	bool isLoading;

	public static LoadingManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// There is no loading screen to show, so showLoadingScreen changes nothing.
	/// </summary>
	public void LoadScene(string name, bool showLoadingScreen)
	{
		if (isLoading)
			return;
		isLoading = true;
		Application.LoadLevel(name);
	}

	void OnLevelWasLoaded(int level)
	{
		isLoading = false;
		MusicController music = MusicController.GetInstance();
		if (music != null)
			music.playStageMusic();
	}

	public void resetEvents()
	{
		isLoading = false;
	}
}
