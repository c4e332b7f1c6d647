/*
 * Sends ActivateTrap to each object in traps on the first Player entry. Leaving does not re-arm
 * it; only OnPlayerRespawned does.
 */
using UnityEngine;

public class TrapLauncher : MonoBehaviour {
	
	private bool hasEntered;
	public GameObject[] traps;
	
	private void OnTriggerEnter2D(Collider2D coll)
	{
		if(!hasEntered && coll.gameObject.tag == "Player")
		{
			hasEntered = true;
			foreach(GameObject g in traps)
			{
				g.SendMessage("ActivateTrap");
			}
		}
	}
	
	void OnPlayerRespawned()
	{
		hasEntered = false;	
	}
}
