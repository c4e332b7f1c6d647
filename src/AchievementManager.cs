using UnityEngine;

/// <summary>
/// Persistent singleton that counts achievement sensors in the player's data and shows a pop-up
/// in the level HUD when an amount reaches one of the achievement's thresholds.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	static AchievementManager instance;

	public static AchievementManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this)
			return;
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void AddNewAchievementSensorData(AchievementType type)
	{
		if (type == AchievementType.NONE)
			return;
		PlayerAchievementData entry = GetPlayerData((int)type);
		if (entry == null)
			return;
		entry.currentAmount++;

		AchievementData staticData = DataManager.GetInstance().GetAchievementData(entry.id);
		if (staticData == null || staticData.levels == null)
			return;
		foreach (int threshold in staticData.levels)
		{
			if (threshold == entry.currentAmount)
			{
				AchievementPopUp popUp = FindObjectOfType(typeof(AchievementPopUp)) as AchievementPopUp;
				if (popUp != null)
					popUp.AddAchievement(entry);
				break;
			}
		}
	}

	public void SaveCurrentPlayerAchievementData()
	{
		PlayerDataManager playerDataManager = PlayerDataManager.GetInstance();
		playerDataManager.SaveAchievements(playerDataManager.globalData.playerAchievements);
	}

	public void SafeAddNewAchievementSensorData(AchievementType type)
	{
		AddNewAchievementSensorData(type);
		SaveCurrentPlayerAchievementData();
		PlayerDataManager.GetInstance().SaveGlobalData();
	}

	PlayerAchievementData GetPlayerData(int id)
	{
		PlayerDataManager playerDataManager = PlayerDataManager.GetInstance();
		if (playerDataManager == null || playerDataManager.globalData == null || playerDataManager.globalData.playerAchievements == null)
			return null;
		foreach (PlayerAchievementData data in playerDataManager.globalData.playerAchievements)
		{
			if (data.id == id)
				return data;
		}
		return null;
	}
}
