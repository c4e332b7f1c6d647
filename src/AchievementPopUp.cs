/*
 * Queues earned achievements and shows them one at a time in a sliding popup. AddAchievement
 * appends to the queue and starts the StartPopping coroutine only while popTimer holds its idle
 * value of -1. The coroutine shows the queue head, waits popDuration seconds, plays the tween
 * backwards, pauses 0.4 s, then shows the next entry or goes back to idle. PopNextAchievement
 * fills the title with a Roman tier, fills the description with the next threshold, and removes
 * the head from the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementPopUp : MonoBehaviour {

    public TweenPosition tweenPos;
    
    public UILabel title;
    public UILabel description;
    public UISprite icon;

    public float popDuration = 2;
    /// <summary>
    /// -1 means idle; any other value is the Time.time at which the current popup appeared.
    /// </summary>
    float popTimer = -1;

    List<PlayerAchievementData> achievementListToPop = new List<PlayerAchievementData>();
    

    DataManager dataManager;
    LocalizationManager localizationManager;
    public UIPlaySound playSound;
    void Awake()
    {
        dataManager = DataManager.GetInstance();
        localizationManager= dataManager.getLocalizationManager();
    }

    public void AddAchievement(PlayerAchievementData newData)
    {
        achievementListToPop.Add(newData);
        // StartCoroutine runs the coroutine up to its first yield at once, so popTimer is already
        // set when this returns. A second call in the same frame then only queues its entry, and
        // the running loop picks it up.
        if (popTimer == -1)
        {
            StartCoroutine("StartPopping");
        }
    }

    IEnumerator StartPopping()
    {
        // Keeps running while entries wait or a popup is still on screen.
        while(achievementListToPop.Count>0 || popTimer!= -1)
        {
            if(popTimer == -1)
            {
                popTimer = Time.time;
                PopNextAchievement();
            }
            if(popTimer!= -1 && Time.time - popTimer >= popDuration)
            {
                tweenPos.Play(false);
                // Lets the hide tween play before the popup's texts are replaced by the next
                // entry.
                yield return new WaitForSeconds(0.4f);
                if(achievementListToPop.Count > 0)
                {
                    popTimer = Time.time;
                    PopNextAchievement();
                }
                else
                {
                    popTimer = -1;
                }
            }
            // Checks again on the next frame.
            yield return 0;
        }
    }

    void PopNextAchievement()
    {
        PlayerAchievementData newData = achievementListToPop[0];
        if (newData != null)
        {
            AchievementData staticData = dataManager.GetAchievementData(newData.id);
            if (staticData != null)
            {
                playSound.Play();
                // Here an amount equal to a threshold stops the search at that threshold. Example:
                // thresholds {5, 10, 20} and amount 10 give 1, so a normal achievement is titled
                // II and "[X]" becomes 10.
                int playerLevel = staticData.levels.Length;
                for (int i = 0; i < staticData.levels.Length; i++)
                {
                    if (newData.currentAmount <= staticData.levels[i])
                    {
                        playerLevel = i;
                        break;
                    }
                }

                if (newData.id == (int)AchievementType.UPGRADE_TIME || newData.id == (int)AchievementType.UPGRADE_LIFE ||
                    newData.id == (int)AchievementType.UPGRADE_SECRETS || newData.id == (int)AchievementType.UPGRADE_MAGNET)
                {
                    // Upgrade achievements are offset by 2 to match the row labels in
                    // AchievementElement, where "I" is the fixed first tier.
                    title.text = localizationManager.GetText(staticData.name) + " " + MathTools.GetRomanNumber(playerLevel + 2) ;
                }
                else
                {
                    title.text = localizationManager.GetText(staticData.name) + " " + MathTools.GetRomanNumber(playerLevel + 1);
                }
                description.text = localizationManager.GetText(staticData.description);

                string newDescription = "";
                if (playerLevel < staticData.levels.Length)
                {
                    if (newData.id == (int)AchievementType.UPGRADE_TIME || newData.id == (int)AchievementType.UPGRADE_LIFE ||
                        newData.id == (int)AchievementType.UPGRADE_SECRETS || newData.id == (int)AchievementType.UPGRADE_MAGNET)
                    {
                        // The +1 matches the tier offset shown for the upgrade achievements.
                        newDescription = description.text.Replace("[X]", "" + (staticData.levels[playerLevel] + 1));
                    }
                    else
                    {
                        newDescription = description.text.Replace("[X]", "" + staticData.levels[playerLevel]);
                    }
                }
                else
                {
                    // Amount above every threshold.
                    newDescription = "Completed...";
                }
                description.text = newDescription;

                icon.spriteName = staticData.iconName;
            }
            // Removes the entry only after it has been read, so the queue head is always the entry
            // being shown.
            achievementListToPop.RemoveAt(0);
            tweenPos.Play(true);
        }
    }

    void OnDestroy()
    {
        // Ends the popping loop with the object.
        StopAllCoroutines();
    }

}
