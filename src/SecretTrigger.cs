/*
 * Lets the player discover a secret once per life. Start hides and disables secrets that
 * PlayerDataManager already knows for this world and level. A live, non-reloading player who
 * enters plays the Discover animation and the sound, hides the sprite and sends
 * NewSecretDiscovered with secretId. Awake needs the PlayerController instance to exist, because
 * deathManager is read from it.
 */
using UnityEngine;

public class SecretTrigger : MonoBehaviour {

	public string 					secretId;
	public Animator 				loumiAnimator;
	public int 						worldId;
	public int 						levelId;
	
	private PlayerDataManager 		playerDataManager;
	private PlayerController 		playerController;
	private DeathManager 			deathManager;
	
	public SpriteRenderer 				secretRendererToDisable;
	public AudioSource					audioSource;
	private DataManager					dataManager;
	
	private bool 					isActivated = true;
	
	
	private void Awake () 
	{	
		playerDataManager 		= PlayerDataManager.GetInstance();
		playerController 	  	= PlayerController.GetInstance();
		deathManager = playerController.deathManager;
		
		dataManager = DataManager.GetInstance();
	}
	
	private void Start () 
	{
		if(playerDataManager.IsSecretKnown(secretId, worldId, levelId))
		{
			isActivated = false;
			
			secretRendererToDisable.enabled = false;
		}
	}
	
	private void OnTriggerEnter2D (Collider2D coll) 
	{
		if(isActivated && coll.gameObject.tag == "Player" && !deathManager.isDead && !dataManager.marcusIsReloading)
		{
			loumiAnimator.SetTrigger("Discover");
			audioSource.Play();
			secretRendererToDisable.enabled = false;
			
			coll.gameObject.SendMessage("NewSecretDiscovered", secretId);
			
			// Cleared so later entries do nothing until OnPlayerRespawned re-arms an unsaved
			// secret.
			isActivated = false;
		}
	}
	
	/// <summary>
	/// A secret found but not yet saved is dropped from the player on respawn and can be found
	/// again.
	/// </summary>
	private void OnPlayerRespawned()
	{
		if(!playerDataManager.IsSecretKnown(secretId, worldId, levelId))
		{
			playerController.RemoveSecret(secretId);	
			isActivated = true;
			secretRendererToDisable.enabled = true;
		}
	}
}
