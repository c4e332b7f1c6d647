/*
 * Runs the main menu's achievement panel. Opening fades the main panel's alpha tweens, hides a set
 * of sprites, slides the main panel, and then shows and scales up the achievement panel. Closing
 * plays the same tweens in reverse. The achievement rows are built from DataManager's achievement
 * data on the first opening only. Each row is instantiated from a prefab, parented to the grid and
 * set up through the Init and PlayerInit messages. The joystick main menu is disabled while the
 * panel is open, and the rows are destroyed together with this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementMenuManager : MonoBehaviour {
	
	
	public TweenPosition mainPanelTweenPos;
	public GameObject panelToEnable;
	public TweenScale panelScale;
	public TweenAlpha[] mainPanelTweenAlphas;
	public UISprite[] spriteToActivate;
	public TweenAlpha bgAchTweenAlpha;
	
	public UILabel achievementTitle;
	
	DataManager dataManager;
	LocalizationManager localizationManager;
	PlayerDataManager playerDataManager;
	
	public UIGrid mGrid;
	public UIScrollView mView;
	public GameObject achievementPrefab;
	
	public UIScrollBar scrollBar;
	public GameObject scrollBarBackground;
	
	public JoyStickMenu mainMenu;
	
	/// <summary>
	/// Set after the first build of the rows. Later openings skip straight to the scale tween, so
	/// PlayerInit is not sent to the rows again from here.
	/// </summary>
	bool enabledOnce = false;
	
	List<GameObject> achievementsGO = new List<GameObject>();
	
	void Awake()
	{
		dataManager = DataManager.GetInstance ();
		localizationManager = dataManager.getLocalizationManager();
		playerDataManager = PlayerDataManager.GetInstance ();
	}
	
	public void EnableAchMenu () 
	{
		// The coroutine is started by name. mainMenu is disabled at once, before any tween plays,
		// so it takes no input during the whole opening.
		StartCoroutine("DoEnableAchMenu");
		
		mainMenu.enabled = false;
	}
	
	IEnumerator DoEnableAchMenu()
	{
		achievementTitle.text = localizationManager.GetText("[ACHIEVEMENT_TITLE]");
		foreach (TweenAlpha tmpAlpha in mainPanelTweenAlphas)
		{
			tmpAlpha.enabled = true;
			tmpAlpha.Play(true);
		}
		bgAchTweenAlpha.Play(true);
		
		// The 0.3 s wait lets the fades run before the sprites are hidden and the slide starts.
		// The 0.4 s wait below lets the slide play before the panel appears.
		yield return new WaitForSeconds (0.3f);
		
		foreach (UISprite tmpSpr in spriteToActivate)
		{
			tmpSpr.enabled=false;
		}
		
		mainPanelTweenPos.Play(true);
		
		yield return new WaitForSeconds (0.4f);
		
		panelToEnable.SetActive(true);
		
		if(enabledOnce)
		{
			panelScale.Play(true);
			yield break;
		}
		
		AchievementData[] achievementsData = dataManager.achievementData;
		for (int i = 0; i < achievementsData.Length; i++) 
		{
			// These three mob-kill achievement types get no row in the list.
			if(achievementsData[i].id == (int)AchievementType.KILL_MOB_FLYING_STUFF ||
			    achievementsData[i].id == (int)AchievementType.KILL_MOB_DESERT_SKELETON ||
			    achievementsData[i].id == (int)AchievementType.KILL_MOB_WORKER_SOLDIER)
			{
				continue;
			}
			
			// Each row is created at the origin and reparented under the grid, with its scale
			// reset to 1 after reparenting. Init receives the static data and PlayerInit receives
			// the player's amount for that id, in that order.
			GameObject newAchievement = (GameObject)Instantiate(achievementPrefab, new Vector3(0,0,0), Quaternion.identity);
			newAchievement.SendMessage("Init", achievementsData[i]);
			newAchievement.transform.parent = mGrid.transform;
			// Pointing the row's UIDragScrollView at mView makes dragging on a row scroll the
			// list.
			newAchievement.GetComponent<UIDragScrollView>().scrollView = mView;
			newAchievement.transform.localScale = new Vector3(1,1,1);
			newAchievement.SendMessage("PlayerInit", playerDataManager.GetPlayerAchievementAmount(achievementsData[i].id));
			achievementsGO.Add(newAchievement);
		}
		
		panelScale.Play(true);
		enabledOnce = true;
		
	    yield return new WaitForSeconds (0.5f);
	}

	public void ReCenterScrollBar()
	{
		// Moves the scroll bar back to 0, the start of its range.
		scrollBar.value = 0;
	}
	
	public void ClosePanel()
	{
		StartCoroutine("WaitForEndOfScale");
	}
	
	/// <summary>
	/// Reverses the opening: it shrinks the panel, waits 0.4 s, hides it, restores the sprites,
	/// slides the main panel back and plays the alpha tweens backwards. mainMenu is re-enabled only
	/// at the very end.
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
		bgAchTweenAlpha.Play(false);
		
		mainMenu.enabled = true;
	}
	
	void DestroyAchievementObjects()
	{
		foreach (GameObject tmpGO in achievementsGO)
		{
			// DestroyImmediate removes each row at once. The achievementsGO list itself is not
			// cleared.
			DestroyImmediate(tmpGO);
		}
	}
	
	void OnDestroy()
	{
		DestroyAchievementObjects();
	}

}
