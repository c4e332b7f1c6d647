/*
 * Plays the credits scene. After 2 s, the content is tweened up to yToReach over 30 s. The end of
 * the tween, or a click or key press, returns to the main menu through the LoadingManager found at
 * Start.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : MonoBehaviour {
	
	public GameObject creditsContent;
	public float yToReach ;
	bool clicked;
	LoadingManager loadingScreen;
	public float timeForOneAsset = 2.0f;
	
	/// <summary>
	/// This stays -1 until the tween starts. Meanwhile input is accepted once Time.time reaches
	/// timeToWaitBeforeExitActive - 1, which is 4 s with the default value.
	/// </summary>
	float timer = -1;
	public float timeToWaitBeforeExitActive = 5.0f;
	
	// Use this for initialization
	void Start () {
		loadingScreen = FindObjectOfType(typeof(LoadingManager)) as LoadingManager;
		StartCoroutine(startCredits());
	}
	
	public void GoBack() {
		loadingScreen.LoadScene("MainMenu", false);
	}
	
	IEnumerator startCredits() {
		yield return new WaitForSeconds(2f);
		TweenPosition tween = creditsContent.AddComponent<TweenPosition>();
		tween.from = creditsContent.transform.localPosition;
		tween.to = new Vector3(creditsContent.transform.localPosition.x, yToReach, creditsContent.transform.localPosition.z);
		tween.duration = 30;
		// When the tween finishes, it calls endCredits on this object by name.
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "endCredits";
		timer = Time.time;
	}
	
	void Update() {
		
		if(Time.time - timer >= timeToWaitBeforeExitActive) {
			if(Input.GetMouseButtonUp(0) || Input.GetKeyUp(JoyStickConfig.a) || Input.GetKeyUp(JoyStickConfig.b) || Input.GetKeyUp(KeyCode.Escape)) {
				endCredits();
			}
						
			if(Input.anyKeyDown || Input.GetMouseButtonUp(0)) {
				endCredits();
			}
		}
	}

	void endCredits() {
		// clicked lets endCredits run only once, since both input checks, or input and the tween's
		// end, can call it in the same session.
		if(!clicked) {
			clicked = true;
			loadingScreen.resetEvents();
			loadingScreen.LoadScene("MainMenu", false);
		}
	}
}
