/*
 * Shows a tutorial when a player enters, if TutoManager.UnlockNewTuto accepts data. With enableHit
 * it also turns on the HUD hit button, which Awake looks up only in that case. Leaving resets
 * hasEntered, so each new entry asks TutoManager again.
 */
using UnityEngine;

public class TutoTrigger : MonoBehaviour {
	
	private TutoManager 			tutoManager;
	public TutorialData 			data;
	public TutorialDisplayManager 	tutoDisplayManager;
	private bool 					hasEntered;
	
	public bool 					enableHit;
	
	private HudManager				hud;
	
	private void Awake()
	{
		tutoManager = TutoManager.GetInstance();
		
		if(enableHit)
		{
		 hud = FindObjectOfType(typeof(HudManager)) as HudManager;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(!hasEntered && coll.gameObject.tag == "Player" && tutoManager.UnlockNewTuto(data, string.Empty))
		{
			hasEntered = true;
			tutoDisplayManager.EnableTutorial(data, true);
			
			if(enableHit)
			{		
				hud.EnableHitButton();	
			}
		}
	}
		
	void OnTriggerExit2D(Collider2D coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			hasEntered = false;
		}
	}
}
