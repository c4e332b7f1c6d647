/*
 * Sends TriggerSlideAnim true when a Player-tagged object enters the trigger and false when it
 * leaves, so the flag is set only while the player is inside.
 */
using UnityEngine;

public class SlideTrigger : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnTriggerEnter2D (Collider2D coll) 
	{
		if(coll.gameObject.tag == "Player")
		{
			coll.gameObject.SendMessage("TriggerSlideAnim", true);
		}
	}
	
	private void OnTriggerExit2D (Collider2D coll) 
	{
		if(coll.gameObject.tag == "Player")
		{	
			coll.gameObject.SendMessage("TriggerSlideAnim", false);
		}
	}
}
