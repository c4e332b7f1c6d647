/*
 * Shows one power-up in the bonus shop: its localized name, a description filled with the current
 * level's value, a price and a row of level gauges. RefreshUI recomputes all of these from the
 * player's saved level for data.id. It runs on Start, on every enable and after each buy attempt.
 * Buying leaves the coin check and the upgrade to PlayerDataManager.
 */
using UnityEngine;

public class BonusShopElement : MonoBehaviour 
{
	private const string ownedLevelSpriteName = "[TEX]-[GUI]-Jauge-bonus-on";
	private const string levelSpriteName = "[TEX]-[GUI]-Jauge-bonus-off";
	
	public PowerUpData data;
	
	DataManager dataManager;
	PlayerDataManager playerDataManager;
	
	public UILabel bonusNamelabel;
	public UILabel bonusDescriptionLabel;
	public UILabel bonusPriceLabel;
	public UISprite buyIcon;
	public UISprite[] levelSprites;
	public UILabel[] levelLabels;
	public UISprite buySprite;
	public BoxCollider buyCollider;
	
	LocalizationManager localizationManager;
	
	public Color ownedLevelLabelColor = Color.white;
	public Color levelLabelColor = Color.white;	
	
	void Awake()
	{
		dataManager = DataManager.GetInstance ();
		localizationManager = dataManager.getLocalizationManager();
		playerDataManager = PlayerDataManager.GetInstance ();
	}
	
	void Start()
	{
		RefreshUI();
	}
	
	void OnEnable()
	{
		RefreshUI();
	}
	
	/// <summary>
	/// The buy button's handler: upgrades the power-up when the coins allow it, counts the matching
	/// UPGRADE_* achievement (ids 0-3 map to UPGRADE_TIME..UPGRADE_MAGNET) and refreshes the element.
	/// </summary>
	public void OnBuy()
	{
		// The level is read before UpgradePowerUp because success is detected only by the level
		// going up afterwards.
		int level = playerDataManager.GetPlayerPowerUpLevel(data.id);
		playerDataManager.UpgradePowerUp(data.id);
		if(playerDataManager.GetPlayerPowerUpLevel(data.id) > level)
		{
			AchievementManager.GetInstance().SafeAddNewAchievementSensorData(AchievementType.UPGRADE_TIME + data.id);
		}
		RefreshUI();
	}
	
	public void RefreshUI()
	{
		int level = playerDataManager.GetPlayerPowerUpLevel (data.id);
		
		// The labels run one step ahead of the sprites. At level 2, labels 0 to 2 get the owned
		// colour, while only sprites 0 and 1 get the on sprite.
		for(int i = 0; i < levelLabels.Length; i++)
		{
			if(i < level+1)
			{
				levelLabels[i].color = ownedLevelLabelColor;
			}
			else
			{
				levelLabels[i].color = levelLabelColor;
			}
		}
		
		for (int i = 0; i < levelSprites.Length; i++) 
		{
			if(i < level)
				levelSprites[i].spriteName = ownedLevelSpriteName;
			else 
				levelSprites[i].spriteName = levelSpriteName;
		}
		
		// Once level + 1 reaches the length of levelData, the buy button is greyed and its
		// collider disabled. For example, with 4 entries, level 3 gives 4 >= 4, so buying stops.
		if (level+1 >= data.levelData.Length) 
		{
			buySprite.color = levelLabelColor;
			buyCollider.enabled = false;
			bonusPriceLabel.color = levelLabelColor;
			buyIcon.color = levelLabelColor;
		}
		else
		{
			buySprite.color = ownedLevelLabelColor;
			buyCollider.enabled = true;
			bonusPriceLabel.color = ownedLevelLabelColor;
			buyIcon.color = ownedLevelLabelColor;
		}
		
		bonusNamelabel.text = localizationManager.GetText(data.name);
		// Power-up id 3 has its value halved before it replaces [X] in the description; for
		// example, a value of 10 is shown as 5.
		int valueDivider = (data.id == 3) ? 2 : 1;
		bonusDescriptionLabel.text = localizationManager.GetText(data.description).Replace("[X]", ""+data.levelData[level]/valueDivider);
		
		// The price is indexed by the current level. When levelPrices has no entry for that level,
		// "--" is shown instead.
		if(level < data.levelPrices.Length)
		{
			bonusPriceLabel.text = "x" + data.levelPrices[level];
		}
		else
		{
			bonusPriceLabel.text = "--";
		}
	}
}
