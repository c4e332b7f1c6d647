/*
 * Persistent singleton that decides when a tutorial becomes known. UnlockNewTuto returns false for
 * tutorials PlayerDataManager already marks known, and otherwise passes the static TutorialData to
 * DoUnlockNewTuto. That method tests the tutorial's condition type against its unlockArg, the
 * caller's arg, or the current world and level. On success it records the tutorial through
 * SetNewTutoKnown. Manager references are taken in Start, so the unlock methods depend on Start
 * having run.
 */
using UnityEngine;

public class TutoManager : MonoBehaviour {
    static TutoManager instance;
    DataManager dataManager;
    PlayerDataManager playerDataManager;

    TutorialData[] tutos;

    void Awake()
    {
        // A later copy destroys itself, so the first instance survives scene loads.
        if (instance != null && instance != this)
            Destroy(gameObject);
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start ()
    {
        dataManager = DataManager.GetInstance();
        playerDataManager = PlayerDataManager.GetInstance();
        tutos = dataManager.tutos;
    }

    public static TutoManager GetInstance()
    {
        return instance;
    }



    /// <summary>
    /// Does not check whether the tutorial is already known; the UnlockNewTuto overloads do that
    /// first.
    /// </summary>
    public bool DoUnlockNewTuto(TutorialData data, string arg)
    {
        bool unlocked = false;
        switch (data.conditionType)
        {
            case UnlockConditionType.MAP_LOADING:
                // An empty argument unlocks as soon as the map loads; an argument other than the
                // one below leaves it locked.
                if(string.IsNullOrEmpty(data.unlockArg))
                {
                    unlocked = true;
                }
                else if(data.unlockArg.Equals("CHECK_END_OF_GAME"))
                {
                    // "CHECK_END_OF_GAME" unlocks once KILL_BOSS has exactly 4 as its amount.
                    unlocked = playerDataManager.GetPlayerAchievementAmount((int)AchievementType.KILL_BOSS) == 4;
                }

                break;
            case UnlockConditionType.SELECT_WORLD:
                // The caller's arg must equal unlockArg exactly.
                unlocked = arg.Equals(data.unlockArg);
                break;
            case UnlockConditionType.COMPLETE_SCREEN:
                if(string.IsNullOrEmpty(data.unlockArg))
                {
                    unlocked = false;
                }
                else if (data.unlockArg.Contains("-"))
                {
                    int currentLevelId = dataManager.GetCurrentLevelId();
                    int currentWorld = dataManager.GetCurrentWorldId();
                    if(currentWorld + "-" + currentLevelId == data.unlockArg)
                        unlocked = true;
                }
                else
                {
                    PlayerMapLevelStatus levelStatus = playerDataManager.GetPlayerLevelStatus();
                    if(levelStatus.badges[0] && levelStatus.badges[1] && levelStatus.badges[2] && levelStatus.badges[3])
                        unlocked = true;
                }
                break;
            case UnlockConditionType.PRE_LEVEL:
                if (string.IsNullOrEmpty(data.unlockArg))
                {
                    unlocked = false;
                }
                else if (data.unlockArg.Equals("EPHI"))
                {
                    int currentLevelId = dataManager.GetCurrentLevelId();
                    int currentWorld = dataManager.GetCurrentWorldId();
                    unlocked = playerDataManager.GetPlayerLevelStatus(currentWorld, currentLevelId).completedOnce;
                }
                else
                {
                    int currentLevelId = dataManager.GetCurrentLevelId();
                    int currentWorld = dataManager.GetCurrentWorldId();
                    if (currentWorld + "-" + currentLevelId == data.unlockArg)
                        unlocked = true;
                }
                break;
            case UnlockConditionType.TRIGGER:
                // Always unlocks. Ids 4 and 5 also set the hit and dash flags on the player at
                // once, while IsHitUnlocked and IsDashUnlocked read the saved tutorial flags.
                unlocked = true;
                if (data.id == 4)
                {
                    PlayerController.GetInstance().marcus.isHitUnlocked = true;

                }
                else if (data.id == 5)
                {
                    PlayerController.GetInstance().marcus.isDashUnlocked = true;
                }

                break;
            case UnlockConditionType.NONE:
            default:
                break;

        }
        if (unlocked)
        {
            playerDataManager.SetNewTutoKnown(data.id);
        }
        return unlocked;
    }

    /// <summary>
    /// Returns false when the tutorial is already known, otherwise the result of its condition.
    /// </summary>
    public bool UnlockNewTuto(int id, string arg)
    {
        if (playerDataManager.IsTutoKnown(id))
            return false;

        TutorialData data = dataManager.GetTutorialData(id);
        return DoUnlockNewTuto(data, arg);
    }

    public bool UnlockNewTuto(TutorialData data, string arg)
    {
        if (playerDataManager.IsTutoKnown(data.id))
            return false;

        return DoUnlockNewTuto(data, arg);
    }




}
