/*
 * Persistent singleton that loads and saves the player's progress with the ES2 library. Each value
 * is stored under a tag in one of several files in Application.persistentDataPath: saves.txt for
 * worlds, levels, secrets and badges; conf.txt for badge and coin totals and options; pu.txt for
 * power-up levels; ach.txt for achievement amounts; tutos.txt for known tutorials. LoadPlayerData
 * rebuilds playerWorldStatus from the static worlds, overlays the saved flags, then fills
 * globalData. The other methods read or change these two structures and write the matching tags
 * back. Awake sets GlobalSavePath and the manager references, so it must run before any load or
 * save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using JALMEZO;

public class PlayerDataManager : MonoBehaviour 
{
    /// <summary>
    /// Created in Awake with encryption turned off.
    /// </summary>
    [HideInInspector] public static ES2Settings es2Settings;
    [HideInInspector] public QualityAppSettings qualitySettings;

    #region save
    static PlayerDataManager instance;
    public static string GlobalSavePath;
    #endregion

    #region Player Language Settings
    /// <summary>
    /// Kept when no language was saved and the system language is not in the available list.
    /// </summary>
    string currentLangIdentifier = "french";
    LanguageData availableLanguages;
    LocalizationManager localizationManager;
    int currentLangIndex;
    #endregion

    ControlsDispositionStyle controlsStyle;

    public PlayerMapWorldStatus[] playerWorldStatus;
    public PlayerGlobalData globalData;

    DataManager dataManager;

    private void Awake()
    {
        // A later copy destroys itself, so the first instance survives scene loads and stays the
        // one GetInstance returns.
        if (instance != null && instance != this)
            Destroy(gameObject);
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            dataManager = DataManager.GetInstance();
            localizationManager = gameObject.GetComponent<LocalizationManager>();

            es2Settings = new ES2Settings();
            es2Settings.encrypt = false;

            // Every save and load path is built from this value.
            GlobalSavePath = Application.persistentDataPath;
        }

     
    }

    TutoManager tutoManager;
    AchievementManager achievementManager;

    private void Start()
    {
        achievementManager = AchievementManager.GetInstance();
        tutoManager = TutoManager.GetInstance();
    }

    public static PlayerDataManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Stays on until conf.txt holds a saved soundOn value.
    /// </summary>
    bool soundOn = true;

    //-----------------GAME ACCESS---------------------//
    public void LoadPlayerData(bool resetProgression)
    {
        
        // Each flag is its own tag in saves.txt, addressed as file path plus "?tag=name".
        string savePathSaves = GlobalSavePath + "/saves.txt";
        if (dataManager == null)
        {
            dataManager = DataManager.GetInstance();
        }
        WorldData[] staticWorlds = dataManager.staticWorlds;
        // Each call starts again from the static defaults, so anything without a saved tag keeps
        // the default status.
        playerWorldStatus = CreateEmptyData(staticWorlds);

        for (int i = 0; i < playerWorldStatus.Length; i++)
        {
            int worldId = playerWorldStatus[i].worldId;
            #region load generalWorldInfo
            // Only the presence of the tag is checked. A world opened by badges (TryToUnlock) or a
            // bought world (UnlockWorld) both load as AVAILABLE.
            if (ES2.Exists(savePathSaves + "?tag=worldUnlocked" + playerWorldStatus[i].worldId))
            {
                playerWorldStatus[i].status = MapNodeStatusType.AVAILABLE;
            }
            else if (ES2.Exists(savePathSaves + "?tag=worldBoughtAccess" + playerWorldStatus[i].worldId))
            {
                playerWorldStatus[i].status = MapNodeStatusType.AVAILABLE;
            }
            #endregion
            for (int j = 0; j < playerWorldStatus[i].levelStatus.Length; j++)
            {
                int levelId = playerWorldStatus[i].levelStatus[j].levelId;
                #region load generalLevelInfo
                // Tag format is "level" + world + "-" + level; for example, world 1, level 3 gives
                // "level1-3".
                if (ES2.Exists(savePathSaves + "?tag=level" + worldId + "-" + levelId))
                {
                    playerWorldStatus[i].levelStatus[j].completedOnce = true;
                }

                if (ES2.Exists(savePathSaves + "?tag=levelBoughtAccess" + worldId + "-" + levelId))
                {
                    playerWorldStatus[i].levelStatus[j].boughtAccess = true;
                    playerWorldStatus[i].levelStatus[j].status = MapNodeStatusType.AVAILABLE;
                }
                #endregion
                #region Load Secret Known
                List<string> secretKnown = new List<string>();
                // Each level has secret indices 0 to 2. A known secret's id is
                // "world-level-index", the same string SaveNewSecrets puts after "secret" and
                // IsSecretKnown compares.
                for(int secretIndex = 0; secretIndex < 3; secretIndex++)
                {
                    if (ES2.Exists(savePathSaves + "?tag=secret" + worldId + "-" + levelId + "-" + secretIndex))
                    {
                        secretKnown.Add(worldId + "-" + levelId + "-" + secretIndex);
                    }
                }
                playerWorldStatus[i].levelStatus[j].secretsKnown = secretKnown.ToArray();
                #endregion
                #region badges info
                // Without a saved array, the level keeps its new five-slot badge array with all
                // slots false.
                if (ES2.Exists(savePathSaves + "?tag=badges-"+worldId+"-"+levelId))
                {
                    playerWorldStatus[i].levelStatus[j].badges = ES2.LoadArray<bool>(savePathSaves + "?tag=badges-"+worldId+"-"+levelId);
                }
                #endregion
            }
        }
        globalData = LoadPlayerGlobalData(resetProgression);
    }

    public PlayerGlobalData LoadPlayerGlobalData(bool resetProgression)
    {
        PlayerGlobalData result = new PlayerGlobalData();

        #region Load ConfFile
        string savePath = GlobalSavePath + "/conf.txt";
        // resetProgression zeroes only the badge total, and only when a total was saved; coins,
        // power-ups, achievements and tutorials load as stored.
        if (ES2.Exists(savePath + "?tag=globalNbBadges"))
        {
            if (resetProgression)
            {
                result.nbBadges = 0;
                ES2.Save<int>(0, savePath + "?tag=globalNbBadges");
            }
            else
            {
                result.nbBadges = ES2.Load<int>(savePath + "?tag=globalNbBadges");
            }
        }

        if (ES2.Exists(savePath + "?tag=globalNbCoins"))
        {
            result.nbCoins = ES2.Load<int>(savePath + "?tag=globalNbCoins");

        }
        #endregion

        #region Load PowerUp
        savePath = GlobalSavePath + "/pu.txt";

        // Power-up levels are stored by position; a missing tag leaves level 0.
        for (int i = 0; i < dataManager.powerUpStaticData.Length; i++)
        {
            if (ES2.Exists(savePath + "?tag=powerUpData" + i))
            {
                result.playerPowerUpData[i] = ES2.Load<int>(savePath + "?tag=powerUpData" + i);
            }
        }
        #endregion

        #region Load Achievements
        savePath = GlobalSavePath + "/ach.txt";
        AchievementData[] allDatasHere = dataManager.achievementData;
        // One entry per static achievement, in the same order, with its id copied so id lookups
        // work; amounts without a tag stay 0.
        result.playerAchievements = new PlayerAchievementData[dataManager.achievementData.Length];
        for(int i = 0; i < allDatasHere.Length; i++)
        {
            result.playerAchievements[i] = new PlayerAchievementData();
            result.playerAchievements[i].id = allDatasHere[i].id;
            if(ES2.Exists(savePath + "?tag=ach-" + allDatasHere[i].id))
            {
                result.playerAchievements[i].currentAmount =  ES2.Load<int>(savePath + "?tag=ach-" + allDatasHere[i].id);
            }
        }

        #endregion

        #region TUTOS
        savePath = GlobalSavePath + "/tutos.txt";
        TutorialData[] tutos = dataManager.tutos;
        result.knownTutos = new bool[tutos.Length];

        for (int i = 0; i < result.knownTutos.Length; i++)
            result.knownTutos[i] = false;

        for (int i = 0; i < result.knownTutos.Length; i++)
        {
            // Tutorial i counts as known when the tag "tuto" + i exists, which SetNewTutoKnown
            // writes.
            if (ES2.Exists(savePath + "?tag=tuto" + i))
            {
                result.knownTutos[i] = true;
            }
        }

        #endregion

        return result;
    }

    /// <summary>
    /// Writes badge and coin totals, power-up levels and achievement amounts. Level progress and
    /// tutorials are saved by their own methods.
    /// </summary>
    public void SaveGlobalData()
    {
        string savePath = GlobalSavePath + "/conf.txt";
        ES2.Save<int>(globalData.nbBadges, savePath + "?tag=globalNbBadges");
        ES2.Save<int>(globalData.nbCoins, savePath + "?tag=globalNbCoins");

        savePath = GlobalSavePath + "/pu.txt";
        for (int i = 0; i < globalData.playerPowerUpData.Length; i++)
        {
            ES2.Save<int>(globalData.playerPowerUpData[i], savePath + "?tag=powerUpData" + i);
        }

        savePath = GlobalSavePath + "/ach.txt";
        for (int i = 0; i < globalData.playerAchievements.Length; i++)
        {
            ES2.Save<int>(globalData.playerAchievements[i].currentAmount, savePath + "?tag=ach-" + globalData.playerAchievements[i].id);
        }
    }

    /// <summary>
    /// Replaces the array in memory only; it reaches ach.txt on the next SaveGlobalData.
    /// </summary>
    public void SaveAchievements(PlayerAchievementData[] data)
    {
        globalData.playerAchievements = data;
    }

    /// <summary>
    /// Upgrades only while a next level exists; the price is the entry of levelPrices at the
    /// current level. Example: with 4 levelData entries, level 2 can go to 3 (2 + 1 &lt; 4), but
    /// level 3 cannot (3 + 1 &lt; 4 fails). If the level is at max or coins are short, nothing
    /// changes.
    /// </summary>
    public void UpgradePowerUp(int id)
    {
        PowerUpData staticData = dataManager.GetPowerUpStaticData(id);

        if (globalData.playerPowerUpData.Length > id)
        {
            int currentLevel = globalData.playerPowerUpData[id];
            if (currentLevel + 1 < staticData.levelData.Length) //if max not reach
            {
                if (staticData.levelPrices[currentLevel] <= globalData.nbCoins) //if player have enought coins
                {
                    globalData.playerPowerUpData[id]++;
                    globalData.nbCoins -= staticData.levelPrices[currentLevel];
                    SaveGlobalData();
                }
            }
        }
    }

    /// <summary>
    /// Saves all global data at once, as BuyCoins does.
    /// </summary>
    public void UpdateCoinsValue(int amountToSustract)
    {
        globalData.nbCoins -= amountToSustract;
        SaveGlobalData();
    }

    public void BuyCoins(int amount)
    {
        globalData.nbCoins += amount;
        SaveGlobalData();
    }

    /// <summary>
    /// Marks the level open and bought in memory and writes the bought-access tag that
    /// LoadPlayerData reads back.
    /// </summary>
    public void UnlockLevel(int worldId, int levelId)
    {
        PlayerMapLevelStatus data = GetPlayerLevelStatus(worldId, levelId);
        data.status = MapNodeStatusType.AVAILABLE;
        data.boughtAccess = true;

        string savePath = GlobalSavePath + "/saves.txt";
        ES2.Save<bool>(true, savePath + "?tag=levelBoughtAccess" + worldId + "-" + levelId);
    }

    public void UnlockWorld(WorldData data)
    {
        PlayerMapWorldStatus worldData = GetPlayerWorldStatus(data.id);
        worldData.status = MapNodeStatusType.AVAILABLE;
        worldData.boughtAccess = true;
        string savePath = GlobalSavePath + "/saves.txt";
        ES2.Save<bool>(true, savePath + "?tag=worldBoughtAccess" + data.id);
    }
    
    /// <summary>
    /// Each level is saved by its own UnlockLevel call.
    /// </summary>
    public void UnlockAllLevels()
    {
        if (dataManager == null)
        {
            dataManager = DataManager.GetInstance();
        }
        WorldData[] staticWorlds = dataManager.staticWorlds;

        foreach(WorldData wd in staticWorlds)
        {
            foreach (LevelData ld in wd.levels)
            {
                UnlockLevel(wd.id, ld.id);
            }
        }
    }

    public void UnlockAllWorlds()
    {
        if (dataManager == null)
        {
            dataManager = DataManager.GetInstance();
        }
        WorldData[] staticWorlds = dataManager.staticWorlds;
        foreach (WorldData wd in staticWorlds)
        {
            UnlockWorld(wd);
        }
    }

    /// <summary>
    /// Writes the completion flag and the badge array. Secrets are written by SaveNewSecrets.
    /// </summary>
    public void SaveLevelStatus(PlayerMapLevelStatus status, int worldId)
    {
        string savePath = GlobalSavePath + "/saves.txt";
        ES2.Save<bool>(true, savePath + "?tag=level" + worldId + "-" + status.levelId);
        ES2.Save<bool[]>(status.badges, savePath + "?tag=badges-"+worldId+"-"+status.levelId);
    }

    public void SaveNewSecrets(string[] newSecrets)
    {
        string savePath = GlobalSavePath + "/saves.txt";
        for (int i = 0; i < newSecrets.Length; i++)
        {
            // The id is expected as "world-level-index", e.g. "0-2-1" gives the tag "secret0-2-1",
            // matching the loader.
            ES2.Save<bool>(true, savePath + "?tag=secret" + newSecrets[i]);
        }
    }

    /// <summary>
    /// Ids are compared as exact strings against the level's known secrets.
    /// </summary>
    public bool IsSecretKnown(string id, int worldId, int levelId)
    {
        PlayerMapLevelStatus data = GetPlayerLevelStatus(worldId, levelId);
        if (data.secretsKnown != null && data.secretsKnown.Length > 0)
        {
            foreach (string secretFound in data.secretsKnown)
            {
                if (secretFound.Equals(id))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Awards this run's new badges for the current level, merges secrets, adds coins, and saves
    /// everything; returns the number of badges newly given. Order matters here. Hardcore is read
    /// before any badge changes, so badge 4 needs badges 0 to 3 from earlier runs. completedOnce is
    /// read before it is set, so badge 3 cannot come on a first completion.
    /// </summary>
    public int SetCurrentLevelComplete(EndLevelData data)
    {

        int worldId = dataManager.GetCurrentWorldId();
        int levelId = dataManager.GetCurrentLevelId();
        bool hardcore = IsHardcoreModeOn();

        PlayerMapLevelStatus status = GetPlayerLevelStatus(worldId, levelId);

        LevelData staticInfo = dataManager.GetLevelData(worldId, levelId);

        int badgeGived = 0;

        if (!status.badges[0])
        {
            //gold --> if player have 100% of coins
            status.badges[0] = data.nbCoins == 100;
            if (status.badges[0])
                badgeGived++;
        }

        if(!status.badges[1])
        {
            //gold --> if player have find all secrets
            status.badges[1] = (status.secretsKnown.Union(data.knownSecrets).Count() >= 3);

            if (status.badges[1])
                badgeGived++;
        }

        if (!status.badges[2])
        {
            status.badges[2] = true;

            if (status.badges[2])
                badgeGived++;
        }

        if(!status.badges[3] && status.completedOnce)
        {
            //gold --> if plauer have an improved time if not first time complete
            status.badges[3] = ((int)staticInfo.timeToAchieve >= (int)data.achievedTime);
            if (status.badges[3])
                badgeGived++;

        }

        if(!status.badges[4] && hardcore )
        {
            status.badges[4] = true;
            badgeGived++;
        }

        // Merges old and new secrets without duplicates, keeping the old order first.
        List<string> newSecrets = new List<string>();
        for (int i = 0; i < status.secretsKnown.Length; i++)
            newSecrets.Add(status.secretsKnown[i]);
        for (int i = 0; i < data.knownSecrets.Length; i++)
        {
            if (!newSecrets.Contains(data.knownSecrets[i]))
                newSecrets.Add(data.knownSecrets[i]);
        }
        status.secretsKnown = newSecrets.ToArray();

        globalData.nbCoins += data.nbCoins;
        globalData.nbBadges += badgeGived;

        status.completedOnce = true;

        SaveLevelStatus(status, worldId);
        // Writes a tag for each secret found in this run, including ones already known.
        SaveNewSecrets(data.knownSecrets);

        #region ACHIEVEMENTS
        AchievementType bronzeID = AchievementType.NONE;
        
        // Reports one achievement event per new badge, mapping worlds 0 to 3 to their badge
        // achievement and any other world to NONE.
        if(badgeGived > 0)
        {
            switch (worldId)
            {
                case 0:
                    bronzeID = AchievementType.BADGES_WORLD_1;
                    break;
                case 1:
                    bronzeID = AchievementType.BADGES_WORLD_2;
                    break;
                case 2:
                    bronzeID = AchievementType.BADGES_WORLD_3;
                    break;
                case 3:
                    bronzeID = AchievementType.BADGES_WORLD_4;
                    break;
                default:
                    bronzeID = AchievementType.NONE;
                    break;
            }
            
            for (int i = 0; i < badgeGived; i++)
            {
                achievementManager.AddNewAchievementSensorData(bronzeID);
            }
            
        }
        
        // Achievement data is saved even when no badge was given.
        achievementManager.SaveCurrentPlayerAchievementData();
        #endregion

        SaveGlobalData();

        return badgeGived;
    }

    /// <summary>
    /// True when the current level, as given by DataManager, already holds badges 0 to 3.
    /// </summary>
    public bool IsHardcoreModeOn()
    {
        return  (GetPlayerLevelStatus().badges[0] &&
                GetPlayerLevelStatus().badges[1] &&
                GetPlayerLevelStatus().badges[2] &&
                GetPlayerLevelStatus().badges[3]);
    }

    /// <summary>
    /// Only a LOCKED world can be opened here, by comparing the total badge count with the world's
    /// requirement. An opened world is saved under "worldUnlocked". It returns false when the world
    /// is already open or badges are short.
    /// </summary>
    public bool TryToUnlock(WorldData data)
    {
        PlayerMapWorldStatus worldStatus = GetPlayerWorldStatus(data.id);

        if (worldStatus.status == MapNodeStatusType.LOCKED)
        {
            if (globalData.nbBadges >= data.badgeAmount)
            {
                worldStatus.status = MapNodeStatusType.AVAILABLE;

                string savePath = GlobalSavePath + "/saves.txt";
                ES2.Save<bool>(true, savePath + "?tag=worldUnlocked" + data.id);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds fresh status objects in static order with default statuses; secretsKnown stays null
    /// until LoadPlayerData fills it.
    /// </summary>
    PlayerMapWorldStatus[] CreateEmptyData(WorldData[] worlds)
    {
        PlayerMapWorldStatus[] result = new PlayerMapWorldStatus[worlds.Length];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new PlayerMapWorldStatus(worlds[i].id, worlds[i].defaultStatus);
            PlayerMapLevelStatus[] levels = new PlayerMapLevelStatus[worlds[i].levels.Length];
            for (int j = 0; j < levels.Length; j++)
            {
                levels[j] = new PlayerMapLevelStatus(worlds[i].levels[j].id, worlds[i].levels[j].defaultStatus);
            }
            result[i].levelStatus = levels;
        }

        return result;
    }

    public PlayerMapWorldStatus GetPlayerWorldStatus(int worldId)
    {
        for(int i = 0; i < playerWorldStatus.Length; i++)
        {
            if (playerWorldStatus[i].worldId == worldId)
                return playerWorldStatus[i];
        }

        return null;
    }

    /// <summary>
    /// Returns null if the world is not found or the level is not in the first matching world.
    /// </summary>
    public PlayerMapLevelStatus GetPlayerLevelStatus(int worldId, int levelId)
    {
        for (int i = 0; i < playerWorldStatus.Length; i++)
        {
            if (playerWorldStatus[i].worldId == worldId)
            {
                for (int j = 0; j < playerWorldStatus[i].levelStatus.Length; j++)
                {
                    if (playerWorldStatus[i].levelStatus[j].levelId == levelId)
                    {
                        return playerWorldStatus[i].levelStatus[j];
                    }
                }

                return null;
            }
        }
        return null;
    }

    public PlayerMapLevelStatus GetPlayerLevelStatus()
    {
        return GetPlayerLevelStatus(dataManager.GetCurrentWorldId(), dataManager.GetCurrentLevelId());
    }

    /// <summary>
    /// Open once the level has been completed.
    /// </summary>
    public bool HasAccessToEphiBadge(int worldId, int levelId)
    {
        PlayerMapLevelStatus data = GetPlayerLevelStatus(worldId, levelId);
        if (data != null)
            return data.completedOnce;

        return false;
    }

    /// <summary>
    /// Needs the same four badges as the hardcore check.
    /// </summary>
    public bool HasAccessToMarcusBadge(int worldId, int levelId)
    {
        PlayerMapLevelStatus data = GetPlayerLevelStatus(worldId, levelId);
        if (data != null)
            return (data.badges != null && data.badges[0] && data.badges[1] && data.badges[2] && data.badges[3]);

        return false;
    }

    /// <summary>
    /// Level id 0 is always reported AVAILABLE, whatever its saved status.
    /// </summary>
    public MapNodeStatusType GetLevelStatus(int worldId, int levelId)
    {
        if(levelId == 0)
        {
            return MapNodeStatusType.AVAILABLE;
        }
        return GetPlayerLevelStatus(worldId, levelId).status;
    }

    /// <summary>
    /// Linear search by id; an unknown id gives 0.
    /// </summary>
    public int GetPlayerAchievementAmount(int achId)
    {
        for (int i = 0; i < globalData.playerAchievements.Length; i++)
        {

            if (globalData.playerAchievements[i].id == achId)
            {
                return globalData.playerAchievements[i].currentAmount;
            }
        }
        return 0;
    }

    #region OPTION
    /// <summary>
    /// Sets availableLanguages, which GetLanguage needs, then reads quality, sound and control
    /// style from conf.txt. It applies quality and loads the language last.
    /// </summary>
    public void LoadPlayerConf(LanguageData _availableLanguages)
    {
        availableLanguages = _availableLanguages;

        string savePathConf = GlobalSavePath + "/conf.txt";
        if (ES2.Exists(savePathConf + "?tag=quality"))
        {
            qualitySettings = (QualityAppSettings)ES2.Load<int>(savePathConf + "?tag=quality");

        }

        if (ES2.Exists(savePathConf + "?tag=soundOn"))
        {
            loadSound(ES2.Load<bool>(savePathConf + "?tag=soundOn"));
        }




        if (ES2.Exists(savePathConf + "?tag=controlsStyle"))
        {
            loadControlStyle(ES2.Load<int>(savePathConf + "?tag=controlsStyle"));
        }

        
        // Applies the saved quality, or FAST when none was saved.
        changeQuality(qualitySettings);
        LoadLanguages(availableLanguages);
    }

    /// <summary>
    /// Writes only the chosen option's tag; OPTIONS writes nothing.
    /// </summary>
    private void savePlayerConf(ElementsToSave toSave)
    {
        string savePathConf = GlobalSavePath + "/conf.txt";

        switch (toSave)
        {
            case ElementsToSave.OPTIONS:
                break;
            case ElementsToSave.MUTE:
                ES2.Save<bool>(soundOn, savePathConf + "?tag=soundOn");
                break;
            case ElementsToSave.LANGUAGE:
                ES2.Save<string>(currentLangIdentifier, savePathConf + "?tag=language");
                break;

            case ElementsToSave.QUALITY:
                 ES2.Save<int>((int)qualitySettings, savePathConf + "?tag=quality");
                break;

            case ElementsToSave.CONTROLS:
                ES2.Save<int>((int)controlsStyle, savePathConf + "?tag=controlsStyle");
            break;
        }        
    }


    /// <summary>
    /// A saved identifier wins. Otherwise the system language is lowercased, e.g. English becomes
    /// "english", and used if the list holds it. The entry's id becomes currentLangIndex; an
    /// identifier not in the list leaves index and localization as they were.
    /// </summary>
    public void LoadLanguages(LanguageData availableLanguages)
    {
        string savePathConf = GlobalSavePath + "/conf.txt";

        if (ES2.Exists(savePathConf + "?tag=language"))
        {
            currentLangIdentifier = ES2.Load<string>(savePathConf + "?tag=language");
        }
        else // get from system
        {
            if (availableLanguages != null)
            {
                string systemLang = Application.systemLanguage.ToString().ToLower();
                foreach (LanguageInformation lang in availableLanguages.availableLanguages)
                {
                    if (lang.identifier == systemLang)
                    {
                        currentLangIdentifier = systemLang;
                        break;
                    }
                }
            }
        }

        LanguageInformation info = GetLanguage(currentLangIdentifier);
        if (info != null)
        {
            currentLangIndex = info.id;
            localizationManager.setCurrentLanguage(GetLanguage(currentLangIdentifier));
        }
    }

    public void SetQualitySettings()
    {
        qualitySettings = QualityAppSettings.FAST;
        changeQuality(qualitySettings);
    }

    /// <summary>
    /// Sets Unity's quality level to the integer value of qualitySettings.
    /// </summary>
    public void changeQuality(QualityAppSettings settings)
    {
        QualitySettings.SetQualityLevel((int)qualitySettings);
    }

    /// <summary>
    /// Steps to the next enum value and wraps to FAST after the last. With three values, value 2
    /// gives 3, which fails the bound, so FAST is chosen. The result is saved.
    /// </summary>
    public void changeQuality()
    {
        if ((int)qualitySettings + 1 < System.Enum.GetValues(typeof(QualityAppSettings)).Length)
        {
            qualitySettings = (QualityAppSettings)((int)qualitySettings + 1);
        }
        else
        {
            qualitySettings = QualityAppSettings.FAST;
        }

        changeQuality(qualitySettings);
        savePlayerConf(ElementsToSave.QUALITY);        
    }

    public void saveLanguage(LanguageInformation lang)
    {
        currentLangIdentifier = lang.identifier;
        localizationManager.setCurrentLanguage(lang);
        savePlayerConf(ElementsToSave.LANGUAGE);
    }

    public string getSavedLanguage()
    {
        return currentLangIdentifier;
    }

    /// <summary>
    /// Looks up the language whose id equals currentLangIndex.
    /// </summary>
    public LanguageInformation getCurrentLang()
    {
        return GetLanguage(currentLangIndex);
    }

    public LanguageInformation GetLanguage(string identifier)
    {
        foreach (LanguageInformation data in availableLanguages.availableLanguages)
        {
            if (data.identifier == identifier)
            {
                return data;
            }
        }
        return null;
    }

    public LanguageInformation GetLanguage(int id)
    {
        foreach (LanguageInformation data in availableLanguages.availableLanguages)
        {
            if (data.id == id)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Treats language ids as 0 to Length - 1 and wraps. Example: with 3 languages, 2 becomes 0.
    /// </summary>
    public LanguageInformation OnChangeLanguage()
    {
        if (currentLangIndex + 1 < availableLanguages.availableLanguages.Length)
            currentLangIndex++;
        else
            currentLangIndex = 0;


        LanguageInformation lang = GetLanguage(currentLangIndex);
        saveLanguage(lang);
        return lang;
    }


    #endregion

    #region POWER UPS
    /// <summary>
    /// Ids past the array give level 0.
    /// </summary>
    public int GetPlayerPowerUpLevel(int id)
    {
        if (globalData.playerPowerUpData.Length > id)
        {
            return globalData.playerPowerUpData[id];
        }
        return 0;
    }
    #endregion

    #region TUTOS
    public bool IsTutoKnown(int index)
    {
        if (globalData.knownTutos.Length <= index)
        {
            Debug.Log("Tutos Length < to " + index);
        }
        return globalData.knownTutos[index];
    }

    /// <summary>
    /// Writes the tag loaded by LoadPlayerGlobalData, then updates memory.
    /// </summary>
    public void SetNewTutoKnown(int index)
    {
        if(globalData.knownTutos.Length <= index)
        {
            Debug.Log("Tutos Length < to " + index);
        }
        string savePath = GlobalSavePath + "/tutos.txt";
        ES2.Save<bool>(true, savePath + "?tag=tuto" + index);
        globalData.knownTutos[index] = true;
    }
    #endregion

    public bool IsSoundOn()
    {
        return soundOn;
    }

    public void saveSound(bool b)
    {
        loadSound(b);
        savePlayerConf(ElementsToSave.MUTE);
    }

    /// <summary>
    /// AudioListener.volume is global, so 0 mutes all audio in the game.
    /// </summary>
    public void loadSound(bool b)
    {
        soundOn = b;
        AudioListener.volume = (b) ? 1 : 0;
    }
    public void loadControlStyle(int style)
    {
        controlsStyle = (ControlsDispositionStyle)style;
    }

    public ControlsDispositionStyle GetControlStyle()
    {
        return controlsStyle;
    }

    /// <summary>
    /// Applies the style, then writes it to conf.txt.
    /// </summary>
    public void saveControlStyle(int style)
    {
        loadControlStyle(style);
        savePlayerConf(ElementsToSave.CONTROLS);
    }

    /// <summary>
    /// Tutorials 4 and 5 also serve as the hit and dash unlocks, the same ids TutoManager's TRIGGER
    /// case uses.
    /// </summary>
    public bool IsHitUnlocked()
    {
        return globalData.knownTutos[4];
    }

    public bool IsDashUnlocked()
    {
        return globalData.knownTutos[5];
    }
}

/// <summary>
/// One world's progress: its status, its bought-access flag and the status of each of its levels.
/// </summary>
[Serializable]
public class PlayerMapWorldStatus
{
    //actual world id
    public int worldId;
    public MapNodeStatusType status;
    public PlayerMapLevelStatus[] levelStatus;
    public bool boughtAccess;

    public PlayerMapWorldStatus(int id, MapNodeStatusType status)
    {
        this.worldId = id;
        this.status = status;
    }
}

/// <summary>
/// One level's progress. Badge slots 0 to 4 are filled by SetCurrentLevelComplete, and slots 0 to 3
/// together gate the hardcore badge.
/// </summary>
[Serializable]
public class PlayerMapLevelStatus
{
    //actual level id
    public int levelId;
    //status
    public MapNodeStatusType status;
    //has complete once
    public bool completedOnce;
    //bought access
    public bool boughtAccess;
    //known secrets - level - id
    public string[] secretsKnown; // which secret is knows yet
    //bronze obj - gold liege - gold badass - gold speedly - gold "pacifiste"
    public bool[] badges = new bool[5];

    public PlayerMapLevelStatus(int id, MapNodeStatusType status)
    {
        this.levelId = id;
        this.status = status;
    }
}

/// <summary>
/// Progress shared across levels, saved by SaveGlobalData.
/// </summary>
[Serializable]
public class PlayerGlobalData
{
    public int nbBadges;
    public int nbCoins;
    public int giftbuy;
    public PlayerAchievementData[] playerAchievements;
    public bool[] knownTutos;

    /// <summary>
    /// Four power-up levels starting at 0; lookups check Length before indexing.
    /// </summary>
    public int[] playerPowerUpData = new int[4];
}

/// <summary>
/// An achievement id and the amount compared against its thresholds in AchievementElement and
/// AchievementPopUp.
/// </summary>
[Serializable]
public class PlayerAchievementData
{
    public int id;
    public int currentAmount;
}
