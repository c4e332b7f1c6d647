/*
 * Drives a level-selection panel over a world map. ActivateLevelSelectionScreen fills the LevelGUI
 * slots from a WorldData and scales the panel in. OnNewSelection and ActivateNewSelection toggle
 * the chosen level and decide whether the go button or the locker sprite shows. GoToLevel waits
 * half a second, then loads the chosen scene. Once clickedOnGo is set, the public and selection
 * entry points return early, and tweenForward tells OnTweenScaleComplete whether the finished
 * tween was the closing one.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectManager : MonoBehaviour {
	public MapManager 		mapManager;
	
	public LevelGUI[] 		levels;
	public GameObject 		levelContainer;
	public GameObject 		unlockContainer;
	public UnlockMapNodeManager mapNodeUnlocker;
	public UILabel 			currentLevelName;
	public UISprite 		goButton;
	public UISprite 		backButton;
	public UILabel			worldName;
	private PlayerDataManager 	playerDataManager;
	private WorldData 		data;
	private LevelData 		currentLevelData;
	public TweenScale 		panelTweenScale;
	private LoadingManager 	loadingManager;
	private DataManager     dataManager;
	
	public TweenScale		lockerScale;
	public UISprite 		lockerSprite;
	
	public JoyStickMenu		mapMenu;
	public JoyStickMenu 	levelMenu;
	
	/// <summary>
	/// Set only in WaitForEndOfScale and never cleared here, so the panel ignores further input
	/// once a level load starts.
	/// </summary>
	private bool 			clickedOnGo = false;
	
	/// <summary>
	/// False only between Back starting the reverse tween and OnTweenScaleComplete handling its
	/// end.
	/// </summary>
	private bool 			tweenForward = true;
	
	private LocalizationManager localizationManager;
	
	private void Awake() {
		playerDataManager 	= PlayerDataManager.GetInstance();
		currentLevelName.text 		 = string.Empty;
		loadingManager = LoadingManager.GetInstance();
		dataManager = DataManager.GetInstance();
		localizationManager = dataManager.getLocalizationManager();
	}
	
	
	
	// Use this for initialization
	void Start () {
		// Reopens the panel for the stored world on start when the data manager reports level
		// selection as active.
		if(dataManager.IsLevelSelectionActivated()) {
			mapManager.canBeClicked = false;
			ActivateLevelSelectionScreen(dataManager.GetWorldData());
		}
	}
	
	public void GoToLevel() {
		if(currentLevelData == null || clickedOnGo) {
			return;
		}
		
		// The go button is enabled only when ActivateNewSelection found the level playable, so its
		// state doubles as that check.
		if(goButton.enabled) {
			StartCoroutine("WaitForEndOfScale");
		}
	}
	
	IEnumerator WaitForEndOfScale() {
		mapManager.isGoingBack = true;
		clickedOnGo = true;
		yield return new WaitForSeconds(0.5f);
		// Back returns at once here because clickedOnGo is already true, so the panel stays open
		// while the scene loads.
		Back();
		dataManager.SetCurrentLevel(data.id, currentLevelData.id);
		loadingManager.LoadScene(currentLevelData.levelToLoad, true);
	}
	
	public void Back() {
		if(clickedOnGo) {
			return;
		}
		tweenForward = false;
		panelTweenScale.enabled = true;
		panelTweenScale.Play(false);
		mapManager.canBeClicked = true;
		mapMenu.enabled = true;
	}
	
	public void OnTweenScaleComplete() {
		// Only the closing tween started by Back resets the selection; completion of the opening
		// tween does nothing.
		if(!tweenForward) {
			currentLevelData = null;
			levelContainer.SetActive(false);
			mapManager.levelSelected = false;
			tweenForward = true;
			currentLevelName.text 		 = string.Empty;
			worldName.text = string.Empty;
			currentLevelData = null;
			for(int i = 0; i < data.levels.Length; i++) {
				levels[i].Deselect();
			}
		}
	}
	
	public void ActivateLevelSelectionScreen(WorldData data) {
		// GUI slots and data levels are paired by index, so their counts must match; a null world
		// or a mismatch logs an error and leaves the panel closed.
		if(data == null || levels.Length != data.levels.Length) {
			Debug.LogError("Data Levels and GUI Levels dont match...");
			return;
		}
		
		if(clickedOnGo) {
			return;
		}
		mapMenu.enabled = false;
		
		worldName.text = localizationManager.GetText(data.name);
		
		
		currentLevelData = null;
		this.data = data;
		
		// Nothing is selected yet, so the locker and go button stay hidden and unclickable until a
		// level is picked.
		lockerSprite.enabled = false;
		lockerSprite.collider.enabled = false;
		goButton.enabled = false;
		goButton.collider.enabled = false;
		backButton.enabled = true;
		
		levelContainer.SetActive(true);
		for(int i = 0; i < data.levels.Length; i++) {
			levels[i].Activate(playerDataManager.GetLevelStatus(data.id,data.levels[i].id), 
								 data.levels[i],
								 data.id);
		}
		panelTweenScale.enabled = true;
		panelTweenScale.Play(true);
	}
	
	private void OnNewSelection(LevelData levelData) {
		if(clickedOnGo) {
			return;
		}
		// Deselects every other slot by index, relying on the equal lengths checked in
		// ActivateLevelSelectionScreen.
		for(int i = 0; i < levels.Length; i++) {
			if(data.levels[i].id != levelData.id) {
				levels[i].Deselect();
			}
		}
		
		// Picking the already selected level again toggles it off and hides both buttons.
		if(currentLevelData != null && currentLevelData.id == levelData.id) {
			currentLevelData = null;
			currentLevelName.text = string.Empty;
			goButton.enabled = false;
			goButton.collider.enabled = false;
			lockerSprite.enabled = false;
			lockerSprite.collider.enabled = false;
		}else{
			currentLevelName.text = string.Empty;
			ActivateNewSelection(levelData);
		}
	}
	
	private void ActivateNewSelection(LevelData levelData) {
		if(clickedOnGo) {
			return;
		}
		currentLevelData = levelData;
		
		MapNodeStatusType status = playerDataManager.GetLevelStatus(data.id, currentLevelData.id);
		
		bool configureGoButton = true;
		
		// Uses levelData.id as the index into data.levels, so ids are expected to equal positions.
		string currentLevelText = localizationManager.GetText(data.levels[levelData.id].name);
		
		if(status == MapNodeStatusType.AVAILABLE || status == MapNodeStatusType.COMPLETE ) {
			// A LEVEL past the first also needs the previous one completed once unless the
			// GiftPurchased PlayerPrefs value is nonzero; picking id 3 checks id 2.
			if(currentLevelData.id > 0 && currentLevelData.levelType ==  LevelType.LEVEL && PlayerPrefs.GetInt("GiftPurchased", 0) == 0) {
				PlayerMapLevelStatus previousLevelStatus = playerDataManager.GetPlayerLevelStatus(data.id, currentLevelData.id - 1);
				if(!previousLevelStatus.completedOnce) {
					configureGoButton = false;
					currentLevelText = localizationManager.GetText("[MAP_NEED_LEVEl_TO_CLEAR]");
				}
			}
		}else if(status == MapNodeStatusType.LOCKED){
			configureGoButton = false;
			
			currentLevelText = localizationManager.GetText("[MAP_LEVEL_TO_UNLOCK]");
		}
		
		currentLevelName.text = currentLevelText;
		goButton.enabled = configureGoButton;
		goButton.collider.enabled = configureGoButton;
		// The locker appears only for blocked BONUS or BOSS levels; a blocked normal level shows
		// just the message.
		lockerSprite.enabled = !configureGoButton && (levelData.levelType == LevelType.BONUS || levelData.levelType == LevelType.BOSS);
		lockerSprite.collider.enabled = !configureGoButton && (levelData.levelType == LevelType.BONUS || levelData.levelType == LevelType.BOSS);
		
		if(lockerSprite.collider.enabled) {
			lockerScale.Play(true);
		}
	}
	
	public void DisplayUnlockPanel() {
		if(clickedOnGo) {
			return;
		}
		if(lockerSprite.enabled) {
			levelMenu.enabled = false;
			mapManager.canBeClicked = false;
			unlockContainer.SetActive(true);
			
			// Passes the current level to the unlocker by Unity message after showing
			// unlockContainer.
			mapNodeUnlocker.SendMessage("SetLevelUnlockProperties", currentLevelData);
		}
	}
	
	public void OnCurrentLevelUnlocked() {
		if(clickedOnGo) {
			return;
		}
		// Refreshes every slot with current statuses and also passes the selected level's id.
		for(int i = 0; i < data.levels.Length; i++) {
			levels[i].Activate(playerDataManager.GetLevelStatus(data.id,data.levels[i].id), 
								 data.levels[i],
								 data.id,
								currentLevelData.id);
		}
	}
	
	public WorldData GetCurrentWorldData() {
		return data;
	}
}
