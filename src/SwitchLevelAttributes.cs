/*
 * A Player-tagged object that enters hands onEnterNewLevelAttributes to cameraScroll; respawn
 * changes nothing here.
 */
using UnityEngine;

public class SwitchLevelAttributes : MonoBehaviour {
		
	public LevelAttributes onEnterNewLevelAttributes;
	public CameraScrolling cameraScroll;
	
	void OnTriggerEnter2D (Collider2D coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			cameraScroll.ChangeCurrentLevelAtrtibutes(onEnterNewLevelAttributes);
		}
	}
	
	
	void OnPlayerRespawned()
	{	
	}
}
