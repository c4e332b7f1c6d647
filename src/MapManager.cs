using UnityEngine;

/// <summary>
/// The Map scene's world nodes. A node's button sends OnWorldClicked with itself (as NGUI's
/// UIButtonMessage does); its ButtonMessageParameters.intParam is the world id. An available world
/// opens its level panel, a locked one tries to unlock with the earned badges.
/// </summary>
public class MapManager : MonoBehaviour {
	public bool canBeClicked = true;
	public bool isGoingBack = false;
	public bool levelSelected = false;
	
	public LevelSelectManager 		levelSelectManager;
	public TutorialDisplayManager 	tutoDisplayManager;
	
	// One per world node, each with a ButtonMessageParameters holding the world id.
	public GameObject[] 			worldButtons;
	// The lock sprite of each node, in the order of worldButtons, shown while the world is locked.
	public UISprite[] 				worldLockers;
	
	private PlayerDataManager 	playerDataManager;
	private DataManager 		dataManager;
	private TutoManager 		tutoManager;
	
	private void Awake() {
		playerDataManager = PlayerDataManager.GetInstance();
		dataManager = DataManager.GetInstance();
		tutoManager = TutoManager.GetInstance();
	}
	
	void Start () {
		RefreshWorlds();
		CheckTutorials(UnlockConditionType.MAP_LOADING, string.Empty);
	}
	
	public void OnWorldClicked(GameObject button) {
		if(!canBeClicked || isGoingBack) {
			return;
		}
		WorldData world = dataManager.GetWorldData(button.GetComponent<ButtonMessageParameters>().intParam);
		PlayerMapWorldStatus worldStatus = playerDataManager.GetPlayerWorldStatus(world.id);
		
		if(worldStatus.status == MapNodeStatusType.LOCKED) {
			// Unlocking only opens the node; the player clicks it again to choose it.
			if(playerDataManager.TryToUnlock(world)) {
				RefreshWorlds();
			}
		}else if(worldStatus.status >= MapNodeStatusType.AVAILABLE) {
			levelSelected = true;
			canBeClicked = false;
			CheckTutorials(UnlockConditionType.SELECT_WORLD, world.id.ToString());
			levelSelectManager.ActivateLevelSelectionScreen(world);
		}
	}
	
	/// <summary>
	/// Shows or hides each node's lock from the player's world status.
	/// </summary>
	public void RefreshWorlds() {
		for(int i = 0; i < worldButtons.Length; i++) {
			int worldId = worldButtons[i].GetComponent<ButtonMessageParameters>().intParam;
			worldLockers[i].enabled = playerDataManager.GetPlayerWorldStatus(worldId).status == MapNodeStatusType.LOCKED;
		}
	}
	
	/// <summary>
	/// Unlocks the tutorials of that condition whose argument matches and shows each one unlocked.
	/// </summary>
	void CheckTutorials(UnlockConditionType type, string arg) {
		foreach(TutorialData tuto in dataManager.tutos) {
			if(tuto.conditionType == type && tutoManager.UnlockNewTuto(tuto, arg)) {
				tutoDisplayManager.EnableTutorial(tuto, false);
			}
		}
	}
}
