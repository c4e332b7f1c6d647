/*
 * Tints sprites from data.from to data.to while the player stands in the trigger, and back when
 * they leave. Entry and exit set the tween direction and restart timer. Update then blends every
 * sprite until data.tweenDuration has passed, snaps to the end color and stops by setting timer to
 * -1.
 */
using UnityEngine;

public class SpriteTweenColor : MonoBehaviour {
	
	public SpriteTweenColorData data;
	public SpriteRenderer[] sprites;
	private bool hasEntered;
	private Color from;
	private Color to;
	private float timer = -1;
	private PlayerController playerController;
	
	private void Awake()
	{
		playerController = PlayerController.GetInstance();
	}
	// Use this for initialization
	void Start () 
	{
		from = data.from;
		to = data.to;
		
		foreach(SpriteRenderer r in sprites)
		{	
			if(r != null)
			{
				r.color = from;
			}
			
		}
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(!hasEntered && coll.gameObject.tag == "Player" &&  !playerController.deathManager.isDead)
		{
			hasEntered = true;
			timer = Time.time;
			from = data.from;
			to = data.to;		
		}
	}
	
	void Update()
	{
		if(timer != -1 && Time.time - timer <= data.tweenDuration)
		{
			foreach(SpriteRenderer r in sprites)
			{	
				if(r != null)
				{
					// Each frame lerps from the current color rather than the start color, so the
					// change is front-loaded: halfway through, t is 0.5 of whatever gap remains.
					r.color = Color.Lerp(r.color, to, (Time.time - timer) / data.tweenDuration);	
				}
			}
		}
		else if(timer != -1 && Time.time - timer > data.tweenDuration)
		{
			timer = -1;
			
			foreach(SpriteRenderer r in sprites)
			{	
				if(r != null)
				{
					r.color = to;	
				}
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		if( !playerController.deathManager.isDead)
		{
			if((hasEntered && coll.gameObject.tag == "Player" ) || coll.gameObject.tag == "Sword")
			{
				hasEntered = false;
				from = data.to;
				to = data.from;
				timer = Time.time;	
			}
		}
	}
	
	void OnPlayerRespawned()
	{
		hasEntered = false;
		from = data.from;
		to = data.to;
		foreach(SpriteRenderer r in sprites)
		{	
			if(r != null)
			{
				r.color = from;
			}
			
		}
	}
}
