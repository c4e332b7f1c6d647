using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using JALMEZO;

/// <summary>
/// Singleton on the persistent boot object. Loads the static data from Resources/Data, then has
/// PlayerDataManager load options and progress. It must be added after PlayerDataManager,
/// TutoManager, LocalizationManager and AchievementManager, whose Awake set up what that loading
/// uses. It also remembers the level being played: SetCurrentLevel raises the level
/// selection flag, so the map reopens that world's level panel when it is reached again; loading the
/// main menu lowers it.
/// </summary>
public class DataManager : MonoBehaviour
{
	static DataManager instance;

	public WorldData[] staticWorlds;
	public PowerUpData[] powerUpStaticData;
	public AchievementData[] achievementData;
	public TutorialData[] tutos;
	public CoinPackData[] coinData;
	public LanguageData languageData;

	public bool marcusIsReloading;

	int currentWorldId;
	int currentLevelId;
	bool levelSelectionActivated;
	bool mainMenuSetToArtworks;

	public static DataManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		staticWorlds = Load<WorldData[]>("Data/Worlds");
		powerUpStaticData = Load<PowerUpData[]>("Data/PowerUps");
		achievementData = Load<AchievementData[]>("Data/Achievements");
		tutos = Load<TutorialData[]>("Data/Tutorials");
		coinData = Load<CoinPackData[]>("Data/CoinPacks");
		languageData = Load<LanguageData>("Data/Languages");

		PlayerDataManager playerDataManager = PlayerDataManager.GetInstance();
		playerDataManager.LoadPlayerConf(languageData);
		playerDataManager.LoadPlayerData(false);
	}

	static T Load<T>(string path)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(asset.text))
		{
			return (T)serializer.Deserialize(reader);
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if (Application.loadedLevelName == "MainMenu")
			levelSelectionActivated = false;
	}

	public LocalizationManager getLocalizationManager()
	{
		return GetComponent<LocalizationManager>();
	}

	public LevelData GetLevelData(int worldId, int levelId)
	{
		WorldData world = GetWorldData(worldId);
		return world == null ? null : System.Array.Find(world.levels, data => data.id == levelId);
	}

	public WorldData GetWorldData(int worldId)
	{
		return System.Array.Find(staticWorlds, data => data.id == worldId);
	}

	public WorldData GetWorldData()
	{
		return GetWorldData(currentWorldId);
	}

	public PowerUpData GetPowerUpStaticData(int id)
	{
		return System.Array.Find(powerUpStaticData, data => data.id == id);
	}

	public AchievementData GetAchievementData(int id)
	{
		return System.Array.Find(achievementData, data => data.id == id);
	}

	public TutorialData GetTutorialData(int id)
	{
		return System.Array.Find(tutos, data => data.id == id);
	}

	public void SetCurrentLevel(int worldId, int levelId)
	{
		currentWorldId = worldId;
		currentLevelId = levelId;
		levelSelectionActivated = true;
	}

	public int GetCurrentWorldId()
	{
		return currentWorldId;
	}

	public int GetCurrentLevelId()
	{
		return currentLevelId;
	}

	public bool IsLevelSelectionActivated()
	{
		return levelSelectionActivated;
	}

	public void SetMainMenuViewToArtwork(bool b)
	{
		mainMenuSetToArtworks = b;
	}

	public bool IsMainmenuSetToArtworks()
	{
		return mainMenuSetToArtworks;
	}
}
