/*
 * As a standalone component, plays each name in videoNamesToPlay as a full-screen movie that input
 * can cancel, then loads sceneToLoad. playCurrentVideos ignores its arguments and always uses
 * these fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class VideoVisualizer : MonoBehaviour 
{

	public bool standAloneComponent;
	public string sceneToLoad;
	
	private bool skipped = false;
	private AudioSource audioSource;
	public string[] videoNamesToPlay;
	public float[] videoDurations;
	private PlayerDataManager playerDataManager;
	
	private bool videoCanBeSkipped;
	
	
	void Awake(){
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		playerDataManager = PlayerDataManager.GetInstance();
	}
	
	void Start () 
	{
		if(standAloneComponent) 
		{
			videoCanBeSkipped = true;
			playCurrentVideos(null,null,sceneToLoad);
		}
	}

	private void playCurrentVideos(Object[] videos, Object[] audioClips, string sceneToLoadAfterwards)
	{
		StartCoroutine("playIphoneMovies");
	}
	
	private IEnumerator playIphoneMovies()
	{
		for (int i = 0; i < videoNamesToPlay.Length; i++)
		{
			Handheld.PlayFullScreenMovie(videoNamesToPlay[i],Color.black,FullScreenMovieControlMode.CancelOnInput,FullScreenMovieScalingMode.Fill);
			
			// Waits one frame between movies, which play in array order.
			yield return 0;
		}
		
		Application.LoadLevel(sceneToLoad);
	}
	
	
	void OnGUI()
	{
	}
}
