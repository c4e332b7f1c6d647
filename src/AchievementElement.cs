/*
 * Fills one achievement row from static AchievementData and the player's progress. Init stores the
 * data and sets the localized title, description and icon, so it must run before PlayerInit. For
 * the four upgrade achievements, Init shifts the tier labels to start at Roman II and shows a
 * fixed achieved "I". PlayerInit counts the thresholds the player has reached, lights that many
 * slots and writes the next threshold into the description.
 */
using UnityEngine;

public class AchievementElement : MonoBehaviour
{
    const string levelAchievedSpriteName = "[TEX]-[GUI]-Jauge-bonus-on";
    const string levelEmptySpriteName = "[TEX]-[GUI]-Jauge-bonus-off";

    public Color levelAchievedColor;
    public Color levelEmptyColor;

    public UILabel achTitle;
    public UILabel achDescription;
    public UISprite achIcon;
    public UISprite[] levels;
    public UILabel nullLevel;
    public UILabel[] levelLabels;

    AchievementData mData;

    LocalizationManager localizationManager;

    void Init(AchievementData data)
    {
        localizationManager = DataManager.GetInstance().getLocalizationManager();

        mData = data;
        achTitle.text = localizationManager.GetText(data.name);
        achDescription.text = localizationManager.GetText(data.description);
        achIcon.spriteName = data.iconName;

        // Upgrade achievements show their first tier as the fixed "I" label, so slot i is labelled
        // i + 2: slot 0 reads II, slot 1 reads III.
        if(mData.id == (int)AchievementType.UPGRADE_TIME || mData.id == (int)AchievementType.UPGRADE_LIFE ||
            mData.id == (int)AchievementType.UPGRADE_SECRETS || mData.id == (int)AchievementType.UPGRADE_MAGNET)
        {
            for(int i = 0; i < levelLabels.Length; i++)
            {
                levelLabels[i].text = MathTools.GetRomanNumber(i + 2);
            }
            nullLevel.text = "I";
            nullLevel.color = levelAchievedColor;
            levels[3].enabled = false;
            levelLabels[3].enabled = false;
            if (mData.id == (int)AchievementType.UPGRADE_SECRETS)
            {
                levels[2].enabled = false;
                levelLabels[2].enabled = false;
            }
        }
    }

    void PlayerInit(int amount)
    {
        // Ends as the index of the first threshold the amount is still below, or Length when all
        // are met; an amount equal to a threshold counts as reached. Example: thresholds {5, 10,
        // 20} and amount 12 give 2, so slots 0 and 1 are lit and "[X]" becomes 20.
        int playerLevel = mData.levels.Length;
        for (int i = 0; i < mData.levels.Length; i++)
        {
            if (amount < mData.levels[i])
            {
                playerLevel = i;
                break;
            }
        }

        // Slots are indexed by the data's threshold count, so levels and levelLabels need at least
        // that many entries.
        for (int i = 0; i <  mData.levels.Length; i++)
        {
            if (playerLevel<= i)
            {
                levels[i].spriteName = levelEmptySpriteName;
                levelLabels[i].color = levelEmptyColor;
            }
            else
            {
                levels[i].spriteName = levelAchievedSpriteName;
                levelLabels[i].color = levelAchievedColor;
            }
        }
        if(playerLevel < mData.levels.Length)
        {
            int nextAmount = mData.levels[playerLevel];
            
            // Works on the localized text set by Init; text without "[X]" stays unchanged.
            achDescription.text = achDescription.text.Replace("[X]", "" + nextAmount);
        }
        else
        {
            achDescription.text = "Completed...";
        }


    }
}
