/*
 * Breaks a platform when a player reaches it. OnTriggerEnter2D starts StartDestroying, which waits
 * data.destroyDelay and then disables the collider and the listed objects, plays the Destroy
 * trigger and the sound, and hides the sprite. isDestroyed allows only one break to run until
 * OnPlayerRespawned restores the platform.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DestroyPlatform : MonoBehaviour
{	
	public DestroyPlatformData data;
	public SpriteRenderer spriteRenderer;
	public Animator anim;
	public Collider2D coll;
	public bool freezePlayerAfterDestroyingPlatform;
	public GameObject[] objectsToDisable;
	
	private bool hasEntered;
	private GameObject currentPlayer;
	public bool destroyUnderneath;
	private bool isDestroyed;
	float yColliderPosToCheck;
	
	void Start()
	{	
		if(!destroyUnderneath)
		{
			// This height is recorded once. With destroyUnderneath off, the break starts only if
			// the player's position is above it, so an entry from below is ignored.
			yColliderPosToCheck = coll.transform.position.y;
		}
	}
	
	void OnTriggerEnter2D (Collider2D collid) 
	{
		if(!hasEntered && collid.gameObject.tag == "Player")
		{
			if(destroyUnderneath)
			{
				hasEntered = true;
				currentPlayer = collid.gameObject;
				StartCoroutine(StartDestroying());
			}
			else
			{
				hasEntered = true;
				currentPlayer = collid.gameObject;
				
				if(currentPlayer != null)
				{
					if(currentPlayer.transform.position.y > yColliderPosToCheck)
					{
			        	StartCoroutine(StartDestroying());
					}
				}
			}
		}		
	}
	
	void OnTriggerExit2D (Collider2D collid) 
	{
		// A Sword leaving also re-arms entry, so the next Player entry is checked again.
		if(collid.gameObject.tag == "Player" || collid.gameObject.tag == "Sword")
		{
			hasEntered = false;
		}
	}	
	
	private IEnumerator StartDestroying()
	{
		if(isDestroyed)
			yield break;
		
		isDestroyed = true;
		yield return new WaitForSeconds(data.destroyDelay);
		
		if(freezePlayerAfterDestroyingPlatform && currentPlayer != null)
		{
			currentPlayer.SendMessage("OnFreezePlayerUntilGround");
		}
		
		coll.enabled = false;
		
		if(objectsToDisable != null)
		{
			foreach(GameObject g in objectsToDisable)
			{
				if(g != null)
				{
					g.SetActive(false);	
				}
			}
		}
		
		if(anim != null)
		{
			anim.SetTrigger("Destroy");
		}
		
		if(this.audio != null && this.audio.clip != null)
		{
			this.audio.Play();
		}
			
		// When the player is frozen, the sprite hides at once; otherwise it stays visible 0.15 s
		// after the collider is gone.
		if(!freezePlayerAfterDestroyingPlatform)
		{
			yield return new WaitForSeconds(0.15f);	
		}
		
		spriteRenderer.enabled = false;			
	}
	
	/// <summary>
	/// Restores the platform and cancels a pending break; objectsToDisable are not reactivated here.
	/// </summary>
	void OnPlayerRespawned()
	{
		StopAllCoroutines();
		hasEntered = false;
		spriteRenderer.enabled = true;
		coll.enabled = true;
		
		isDestroyed = false;
	}
}
