/*
 * Fires projectiles, or only plays an animation, on a timer. ActivateTrap starts StartSequence,
 * which waits data.delayBeforeLaunch and then runs InstantiateProjectile once or in an endless
 * loop. With instantiateProjectile off, Start begins the sequence itself; otherwise it waits for
 * an ActivateTrap message, such as the one TrapLauncher sends. OnPlayerRespawned stops the
 * sequence and destroys every Rocket in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DartLauncher : MonoBehaviour 
{
	public TrapProjectileData data;
	public GameObject projectile;
	private Transform mTransform;
	public Animator anim;
	public string animTriggerName;
	public float animTriggersAfter;
	public string animBoolName;
	public float animBoolDuration;
	
	public bool instantiateProjectile = true;
	public Vector2 direction = new Vector2(-1, 0);
	public float angle = 180;
	public float destroyAfter = 2;
	
	private void Awake()
	{
		mTransform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		if(!instantiateProjectile)
		{
			ActivateTrap();	
		}
	}

	private void ActivateTrap()
	{
		StartCoroutine("StartSequence");	
	}

	private IEnumerator StartSequence()
	{
		if(data.loopType == TrapProjectileLoopType.ONCE)
		{
			yield return new WaitForSeconds(data.delayBeforeLaunch);
			StartCoroutine(InstantiateProjectile());
		}
		else
		{
			yield return new WaitForSeconds(data.delayBeforeLaunch);
			
			while(true)
			{
				// Each launch is awaited in full, animation delay included, so with
				// animTriggersAfter 0.5 and launchFrequency 2 the shots come 2.5 s apart.
				yield return StartCoroutine(InstantiateProjectile());
				yield return new WaitForSeconds(data.launchFrequency);
			}	
		}
	}
	
	private IEnumerator InstantiateProjectile()
	{
		if(anim != null)
		{	
			// A trigger name takes precedence, and the bool is pulsed only when no trigger name is
			// set.
			if(!string.IsNullOrEmpty(animTriggerName))
			{
				anim.SetTrigger(animTriggerName);
				yield return new WaitForSeconds(animTriggersAfter);
			}
			else if(!string.IsNullOrEmpty(animBoolName))
			{
				anim.SetBool(animBoolName,true);
				yield return new WaitForSeconds(animBoolDuration);
				anim.SetBool(animBoolName,false);
			}
		}
		
		if(instantiateProjectile)
		{
			GameObject projectileInstance = Instantiate(projectile, mTransform.position, Quaternion.Euler(new Vector3(0,0,angle))) as GameObject;
			// direction is not normalized, so its length scales the speed: (-1, 0) with
			// projectileSpeed 5 moves the projectile 5 units per second to the left.
			projectileInstance.rigidbody2D.velocity = direction * data.projectileSpeed;
			Destroy(projectileInstance, destroyAfter);
		}
	}
	
	void OnPlayerRespawned()
	{
		Rocket[] rockets = FindObjectsOfType<Rocket>();
		
		foreach(Rocket r in rockets)
		{
			Destroy(r.gameObject);
		}
		
		StopAllCoroutines();
	}
}
