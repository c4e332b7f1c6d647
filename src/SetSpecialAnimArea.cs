/*
 * Sends SetSpecialTriggerAnim with animTriggerName to a Player-tagged object that enters the
 * trigger, and an empty string when it leaves.
 */
using UnityEngine;

public class SetSpecialAnimArea : MonoBehaviour 
{
	public string animTriggerName;

	void OnTriggerEnter2D (Collider2D coll) 
	{					
		if(coll.gameObject.tag == "Player")
		{
			coll.gameObject.SendMessage("SetSpecialTriggerAnim",animTriggerName);
		}                  
	}
	
	
	void OnTriggerExit2D (Collider2D coll) 
	{		
		if(coll.gameObject.tag == "Player")
		{
			coll.gameObject.SendMessage("SetSpecialTriggerAnim", string.Empty);
		}   
	}
}
