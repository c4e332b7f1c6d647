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
			Destroy(gameObject);
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// NONE and ids the player has no entry for change nothing.
	/// </summary>
	public void AddNewAchievementSensorData(AchievementType type)
	{
		PlayerAchievementData entry = GetPlayerData((int)type);
		if (entry == null)
			return;
		entry.currentAmount++;

		int[] thresholds = DataManager.GetInstance().GetAchievementData(entry.id).levels;
		AchievementPopUp popUp = FindObjectOfType(typeof(AchievementPopUp)) as AchievementPopUp;
		if (popUp != null && System.Array.IndexOf(thresholds, entry.currentAmount) >= 0)
			popUp.AddAchievement(entry);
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
		foreach (PlayerAchievementData data in PlayerDataManager.GetInstance().globalData.playerAchievements)
		{
			if (data.id == id)
				return data;
		}
		return null;
	}
}
