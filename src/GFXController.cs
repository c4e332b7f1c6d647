/*
 * Fires the slide and sword-hit Animator triggers, or their Idle trigger when the flag is false.
 * It also spawns a landing effect at marcus's position offset by landFXRelativePos.
 */
using UnityEngine;

public class GFXController : MonoBehaviour 
{
	public Transform marcus;
	
	public Animator slideAnim;
	public Animator swordFXAnim;
	
	public GameObject landFXPrefab;
	public Vector3 landFXRelativePos;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void Slide(bool b)
	{
		if(!b)
		{
			slideAnim.SetTrigger("Idle");
		}
		else
		{
			slideAnim.SetTrigger("Slide");
		}
	}
	
	public void Hits(bool b)
	{
		if (b) 
		{
			swordFXAnim.SetTrigger("Hits");
		}
		else 
		{
			swordFXAnim.SetTrigger("Idle");
		}
	}
	
	public void Land()
	{
		GameObject clone  = (GameObject)Instantiate(landFXPrefab, marcus.position+landFXRelativePos, Quaternion.identity);
		// Each landing clone is destroyed after 5 s, so repeated landings don't accumulate.
		Destroy(clone, 5);
	}
}
