/*
 * One gallery thumbnail. Refresh loads its image from Resources/Gallery/Thumbs when unlocked, or
 * shows the given locked texture otherwise.
 */
using UnityEngine;

public class GalleryElement : MonoBehaviour 
{
	public UITexture texture;
	public int thumbId;
	public string screenName;
	public string thumbName;
	public GameObject toNotifyOnClick;
	public TweenAlpha tweenAlpha;
	public TweenScale tweenScale;
	public BoxCollider iconCollider;
	public string imageTitle;
	public bool isUnlocked;
	public UISprite saveIconSprite;	
	
	public void Refresh(Texture lockedTexture)
	{
		if(isUnlocked)
		{
			texture.mainTexture = (Texture)Resources.Load("Gallery/Thumbs/" + thumbName, typeof(Texture));
		}
		else
		{
			texture.mainTexture = lockedTexture;
		}
	}
	
	public void OnClickOnThumbnail()
	{
		// GalleryManager sets toNotifyOnClick to itself, so this message reaches its
		// OnClickOnThumb.
		toNotifyOnClick.SendMessage("OnClickOnThumb", this);
	}
}
