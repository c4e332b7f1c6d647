using UnityEngine;

/// <summary>
/// The panel that buys a locked boss or bonus level with coins. LevelSelectManager.DisplayUnlockPanel
/// opens it (unlockContainer active, level menu disabled) and sends SetLevelUnlockProperties.
/// </summary>
public class UnlockMapNodeManager : MonoBehaviour {
	public LevelSelectManager 	levelSelectManager;
	public UILabel 				priceLabel;
	
	private PlayerDataManager 	playerDataManager;
	private LevelData 			currentLevel;
	
	private void Awake() {
		playerDataManager = PlayerDataManager.GetInstance();
	}
	
	public void SetLevelUnlockProperties(LevelData level) {
		currentLevel = level;
		priceLabel.text = "" + level.price;
	}
	
	/// <summary>
	/// Pays and unlocks when the player has enough coins, then closes the panel on the now playable
	/// level. Without enough coins nothing changes and the panel stays open.
	/// </summary>
	public void OnConfirmUnlock() {
		if(currentLevel == null || playerDataManager.globalData.nbCoins < currentLevel.price) {
			return;
		}
		playerDataManager.UpdateCoinsValue(currentLevel.price);
		playerDataManager.UnlockLevel(levelSelectManager.GetCurrentWorldData().id, currentLevel.id);
		currentLevel = null;
		levelSelectManager.OnCurrentLevelUnlocked();
		OnClose();
	}
	
	/// <summary>
	/// Hides the panel and gives the level menu back. The level panel stays open under it, so the
	/// map stays unclickable until the level panel's Back.
	/// </summary>
	public void OnClose() {
		currentLevel = null;
		levelSelectManager.unlockContainer.SetActive(false);
		levelSelectManager.levelMenu.enabled = true;
	}
}
