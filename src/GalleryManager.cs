/*
 * Builds and drives the artwork gallery. Start creates one GalleryElement for each level of every
 * world and registers each one as a navigation button of galleryMenu. If DataManager asks for it,
 * Start also opens the gallery at once. When UICenterOnChild settles on a thumbnail, the previous
 * one is shrunk and its controls are hidden, while the new one scales up and shows its title.
 * Clicking an unlocked thumbnail saves its full-size screen image and shows a confirmation dialog.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class GalleryManager : MonoBehaviour 
{	
	PlayerDataManager playerDataManager;
	DataManager dataManager;
	
	public WorldData[] worlds;
	public GameObject imagePrefab;
	
	public UIGrid mGrid;
	public UICenterOnChild centerOnChild;
	public UIScrollView scrollView;
		
	TweenScale currentTween;
	TweenAlpha currentAlphaTween;
	BoxCollider currentIconBoxCollider;
	UISprite currentSaveIconSprite;
	
	GalleryElement currentElement;
	
	public GameObject confirmDialogObject;
	public UILabel confirmDialogLabel;
	
	public TweenPosition mainPanelTweenPos;
	public GameObject panelToEnable;
	public TweenScale panelScale;
	public TweenAlpha[] mainPanelTweenAlphas;
	public UISprite[] spriteToActivate;
	public TweenAlpha bgGalleryTweenAlpha;
	
	public UILabel imageTitle;
	LocalizationManager localizationManager;
	public UILabel galleryTitle;
	public JoyStickMenu mainMenu;
	public StoreMenu galleryMenu;
	public GameObject closeBtn;
	
	void Awake()
	{
		dataManager = DataManager.GetInstance ();
		
		playerDataManager = PlayerDataManager.GetInstance ();
		localizationManager = DataManager.GetInstance ().getLocalizationManager();
	}
	
	void Start()
	{
		PopulateGallery();
		// onFinished is added to, while onDragFinished is assigned, which replaces any handler
		// already set there.
		centerOnChild.onFinished += OnCentersComplete;
		scrollView.onDragFinished = OnDragComplete;
		if(dataManager.IsMainmenuSetToArtworks())
		{
			// The flag is cleared before opening, so each request opens the gallery automatically
			// only once.
			dataManager.SetMainMenuViewToArtwork(false);
			EnableGalleryMenu();
		}
	}
	
	void OnCentersComplete()
	{
		GalleryElement e = centerOnChild.centeredObject.GetComponent<GalleryElement>();
		
		// Centering on the same thumbnail again does nothing, so its tweens are not replayed.
		if(e == currentElement)
		{
			return;
		}
		
		currentElement = e;
		canClickOnThumbs = true;
		
		// The previous element's tweens run backwards, and its save icon and collider are turned
		// off. All four references are null until the first centering.
		if(currentTween != null)
		{
			currentTween.Play(false);
		}
		
		if(currentAlphaTween != null)
		{
			currentAlphaTween.Play(false);
		}
		
		if(currentIconBoxCollider != null)
		{
			currentIconBoxCollider.enabled = false;
		}
		
		if(currentSaveIconSprite != null)
		{
			currentSaveIconSprite.enabled = false;
		}
		
		currentTween = e.tweenScale;
		currentAlphaTween = e.tweenAlpha;
		currentIconBoxCollider = e.iconCollider;
		currentSaveIconSprite = e.saveIconSprite;
		
		imageTitle.text = localizationManager.GetText(e.imageTitle);
		
		// Locked thumbnails still scale up but keep their save icon and collider off.
		if(currentElement.isUnlocked)
		{
			currentSaveIconSprite.enabled = true;
			currentIconBoxCollider.enabled = true;
			currentAlphaTween.Play(true);
		}
		
		currentTween.Play(true);
	}
	
	void PopulateGallery()
	{
		Texture lockedTexture = (Texture)Resources.Load("Gallery/[TEX]-[GUI]-ImgPixel", typeof(Texture));
		
		// btns has one more slot than selectBtns because slot 0 holds closeBtn, and thumbnail p
		// goes to btns[p + 1]. For example, worlds with 3 and 4 levels give 7 thumbnails:
		// selectBtns holds 7 and btns holds 8.
		int nbLevels = worlds.Sum(w => w.levels.Length);
		galleryMenu.selectBtns = new GameObject[nbLevels];
		galleryMenu.btns = new GameObject[nbLevels + 1];
		galleryMenu.btns[0] = closeBtn;
		
		int p = 0;
		
		for(int i = 0; i < worlds.Length; i++)
		{
			for(int j = 0; j < worlds[i].levels.Length; j++)
			{
				GameObject image = (GameObject)Instantiate(imagePrefab, new Vector3(0,0,0), Quaternion.identity);
				image.transform.parent = mGrid.transform;
				image.transform.localScale = new Vector3(1,1,1);
				galleryMenu.selectBtns[p] = image;
				galleryMenu.btns[p + 1] = image;
				p++;
				
				GalleryElement tImage = image.GetComponent<GalleryElement>();
				tImage.toNotifyOnClick = gameObject;
				tImage.thumbName = worlds[i].levels[j].galleryThumbnailName;
				tImage.screenName = worlds[i].levels[j].galleryScreenName;
				tImage.imageTitle = worlds[i].levels[j].galleryImageTitle;
				
				// A thumbnail counts as unlocked when the level's badges[1] is set. Locked
				// thumbnails start with the save icon and collider off.
				tImage.isUnlocked = playerDataManager.GetPlayerLevelStatus(worlds[i].id, worlds[i].levels[j].id).badges[1];
				if(!tImage.isUnlocked)
				{
					tImage.saveIconSprite.enabled = false;
					tImage.iconCollider.enabled = false;
				}
				
				tImage.Refresh(lockedTexture);
			}
		}
	}
	
	void OnDragBegin()
	{
		// OnClickOnThumb ignores clicks until a drag completes or a centering finishes.
		canClickOnThumbs = false;
	}
	
	void OnDragComplete()
	{
		canClickOnThumbs = true;
	}
	
	bool canClickOnThumbs = true;	
	void OnClickOnThumb(GalleryElement element)
	{
		if(canClickOnThumbs && element.isUnlocked)
		{
		
			string screenName = element.screenName;
			
			// The image is written as screenName.png in the save folder, and
			// ScreenshotManager.SaveExisting is then started on that file. The dialog opens right
			// away, without waiting for the coroutine.
			string savePath = PlayerDataManager.GlobalSavePath + "/" + screenName + ".png";
			
			ES2.SaveImage(Resources.Load("Gallery/Screens/" + screenName, typeof(Texture2D)) as Texture2D, savePath);
			StartCoroutine(ScreenshotManager.SaveExisting(savePath, false));
			
			confirmDialogLabel.text = localizationManager.GetText("[GALLERY_DIALOG_SAVE_CONFIRM]");
			confirmDialogObject.SetActive(true);
		}
	}
	
	public void OnCloseConfirmDialog()
	{
		confirmDialogObject.SetActive(false);
	}
	
	
	public void EnableGalleryMenu()
	{
		StartCoroutine("DoEnableGalleryMenu");
		
		mainMenu.enabled = false;
	}
	
	/// <summary>
	/// After the fades start, the sprites are hidden and the main panel slides 0.3 s later. The
	/// gallery panel appears and scales up 0.4 s after that.
	/// </summary>
	IEnumerator DoEnableGalleryMenu()
	{
		galleryTitle.text = localizationManager.GetText("[GALLERY_TITLE]");
		foreach (TweenAlpha tmpAlpha in mainPanelTweenAlphas)
		{
			tmpAlpha.enabled = true;
			tmpAlpha.Play(true);
		}
		bgGalleryTweenAlpha.Play(true);
		
		yield return new WaitForSeconds (0.3f);
		
		foreach (UISprite tmpSpr in spriteToActivate)
		{
			tmpSpr.enabled=false;
		}
		
		mainPanelTweenPos.Play(true);
		
		yield return new WaitForSeconds (0.4f);
		
		panelToEnable.SetActive(true);
		panelScale.Play(true);
	}
	
	public void ClosePanel()
	{
		StartCoroutine("WaitForEndOfScale");
	}
	
	/// <summary>
	/// Reverses the opening: it shrinks the panel, waits 0.4 s, hides it, restores the sprites,
	/// slides back and reverses the fades. mainMenu is re-enabled only at the end.
	/// </summary>
	IEnumerator WaitForEndOfScale()
	{	
		panelScale.Play(false);
	
		yield return new WaitForSeconds (0.4f);
		
		panelToEnable.SetActive(false);
		
		foreach (UISprite tmpSpr in spriteToActivate)
		{
			tmpSpr.enabled = true;
		}
		
		mainPanelTweenPos.Play(false);
		
		foreach (TweenAlpha tmpAlpha in mainPanelTweenAlphas)
		{
			tmpAlpha.enabled = true;
			tmpAlpha.Play(false);
		}
		bgGalleryTweenAlpha.Play(false);
		
		mainMenu.enabled = true;
	}
	
}
