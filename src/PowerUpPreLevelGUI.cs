/*
 * One power-up offer on the pre-level screen. Start shows the player's level plus one as a Roman
 * numeral, along with the price from DataManager and the localized name. Buy goes through
 * PreLevelManager.TryToBuy. A successful buy refreshes the HUD, dims the offer to 0.2 alpha,
 * disables its collider and counts the matching BONUS_BUY achievement. OnEnable restores full
 * alpha and the collider each time the offer is shown.
 */
using UnityEngine;
using Umeng;

public class PowerUpPreLevelGUI : MonoBehaviour 
{
	
	
	public PowerUpData data;
	public UILabel amountLabel;
	public UILabel priceLabel;
	public UISprite icon;
	public UISprite midSprite;
	public BoxCollider mCollider;
	
	public PreLevelManager preLevelManager;
	PlayerDataManager playerDataManager;
	DataManager dataManager;
	AchievementManager achievementManager;
	
	
	public UILabel nameLabel;
	
	public string locIdentifier;
	LocalizationManager localizationManager;
	
	public HudManager hud;
	
	void Start()
	{		
		dataManager = DataManager.GetInstance();
		localizationManager = dataManager.getLocalizationManager();
		
		achievementManager = AchievementManager.GetInstance();
		
		playerDataManager = PlayerDataManager.GetInstance();
		amountLabel.text =  MathTools.GetRomanNumber(playerDataManager.GetPlayerPowerUpLevel(data.id)+1);
		priceLabel.text = "x" + dataManager.GetPowerUpStaticData(data.id).price;
		nameLabel.text = localizationManager.GetText(locIdentifier);
	}
	
	void OnEnable()
	{
		icon.alpha = 1f;
		midSprite.alpha = 1f;
		priceLabel.alpha = 1f;
		mCollider.enabled = true;
	}
	
	public void Buy()
	{
		// The disabled collider also serves as the "already bought" flag until the next OnEnable.
		if(!mCollider.enabled)
			return;
		if(preLevelManager.TryToBuy(data))
		{
			hud.SendMessage("Refresh");
			icon.alpha = 0.2f;
			midSprite.alpha = 0.2f;
			priceLabel.alpha = 0.2f;
			mCollider.enabled = false;
			
			AchievementType achieved = AchievementType.NONE;
			
			// Ids 0 to 3 map to the time, life, secrets and magnet achievements. Any other id
			// sends NONE.
			switch (data.id) 
			{
				case 0:
					achieved = AchievementType.BONUS_BUY_TIME;
					break;
				
				case 1:
					achieved = AchievementType.BONUS_BUY_LIFE;
					break;
				
				case 2:
					achieved = AchievementType.BONUS_BUY_SECRETS;
					break;
				
				case 3:
					achieved = AchievementType.BONUS_BUY_MAGNET;
					break;
				
				default:
					achieved = AchievementType.NONE;
					break;
			}
			
			achievementManager.SafeAddNewAchievementSensorData(achieved);
		}
		
	}
}
