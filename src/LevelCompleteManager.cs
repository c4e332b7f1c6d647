/*
 * Fills the level-complete screen. LoadEndOfLeveData compares a run's EndLevelData with the stored
 * status of the current level for five badges, saves the run, and picks coloured or grey icons.
 * FillScores then animates each badge's fill bar and labels over two seconds and unlocks
 * tutorials. Badges already held are reduced to their icon. The retry, map and artwork buttons
 * share one flag, so only the first click has any effect.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class LevelCompleteManager : MonoBehaviour {

    PlayerController playerController;
    PlayerDataManager playerDataManager;
    LoadingManager loadingManager;
    DataManager dataManager;
    EndLevelData currentEndLevelData;

    [System.Serializable]
    public class UIBadge {
        public UILabel label;
        public UISprite icon;
        public UISprite fillSprite;
        public UISprite leftBorder;
        public UISprite rightBorder;
        public UISprite blackSprite;
        public TweenScale iconTweenScale;

        /// <summary>
        /// Hides everything but the icon for a badge earned in an earlier run.
        /// </summary>
        public void AlreadyAchieved() {
            label.enabled = false;
            fillSprite.enabled = false;
            leftBorder.enabled = false;
            rightBorder.enabled = false;
            blackSprite.enabled = false;
        }
    }

    public UIBadge chokoBadge;
    public UIBadge secretsBadge;
    public UIBadge hurtBadge;
    public UIBadge ephiBadge;
    public UIBadge hardcoreBadge;

    public AudioSource audioSource;
    public AudioClip clipToPlayOnBadgeEarned;

    private LocalizationManager localizationManager;
    
    //Retrieve Earned New ArtWork
    public GameObject wonArtworkObject;
    public UILabel wonArtworkLabel;
    public UIPlaySound wonArtworkSound;
    public UILabel levelCompleteLabel;
    
    // Sounds
    public FxController sfxController;
    
    // Tuto
    public TutorialDisplayManager tutoDisplayManager;
    public TutorialData[] associatedTutos;
    TutoManager tutoManager;
    
    /// <summary>
    /// Set by the first button click; after that, clicks on any of the three buttons do nothing.
    /// </summary>
    bool clickedOnAButton = false;
    bool choko = false;
    bool secrets = false;
    bool hurt = false;
    /// <summary>
    /// didEphi is set only when the timing bar can fill in this run, while ephi only marks that the
    /// badge was not yet held.
    /// </summary>
    bool ephi = false; bool didEphi = false;
    /// <summary>
    /// hardcore and didHardcore are both set only when hardcore mode is on and the badge was not
    /// yet held.
    /// </summary>
    bool hardcore = false; bool didHardcore = false;
    
    //for fill anim   
    float chokoAmountToFill = 0;
    float secretsAmountToFill = 0;
    float hurtAmountToFill = 0;
    float ephiAmountToFill = 0;
    float hardcoreAmountToFill = 0;
    int nbSecretsBeforeUpdate = 0;
    #region anim

    private float fillTimer = -1;
    private float fillDuration = 2f; //seconds
    #endregion

    private void Awake() {
        dataManager = DataManager.GetInstance();
        localizationManager = dataManager.getLocalizationManager();
        playerController = PlayerController.GetInstance();
        loadingManager = LoadingManager.GetInstance();
        tutoManager = TutoManager.GetInstance();
        playerDataManager = PlayerDataManager.GetInstance();
        
        // The won-artwork prompt stays hidden unless the secrets badge is earned in this run.
        wonArtworkObject.SetActive(false);
        
        levelCompleteLabel.text = localizationManager.GetText("[LEVEL_COMPLETE]");
        wonArtworkLabel.text = localizationManager.GetText("[WON_ARTWORK]");
    }

    public void RetryLevel() {
        if (!clickedOnAButton)
        {
            clickedOnAButton = true;
            loadingManager.LoadScene(Application.loadedLevelName, false);
        }
    }

    public void GoToMap() {
        if (!clickedOnAButton)
        {
            clickedOnAButton = true;
            // The GoNext coroutine is started by name on the player controller rather than on this
            // component.
            playerController.StartCoroutine("GoNext");
        }
    }

    public void ClickOnNewArtwork() {
        if (!clickedOnAButton)
        {
            clickedOnAButton = true;
            // Asks the main menu to open on its artwork view before the scene loads.
            this.dataManager.SetMainMenuViewToArtwork(true);
            this.loadingManager.LoadScene("MainMenu",false);
        }
    }

    /// <summary>
    /// Badge flags are read before SetCurrentLevelComplete saves the run; the same levelStatus
    /// object is checked again afterwards to pick coloured or grey icons.
    /// </summary>
    private void LoadEndOfLeveData(EndLevelData data) {
        currentEndLevelData = data;
        PlayerMapLevelStatus levelStatus = playerDataManager.GetPlayerLevelStatus(dataManager.GetCurrentWorldId(),dataManager.GetCurrentLevelId());
        // levelStatus =  player, levelData = inspector
        // A known secret found again in this run is counted with the run's secrets only.
        nbSecretsBeforeUpdate = levelStatus.secretsKnown != null ? levelStatus.secretsKnown.Except(data.knownSecrets).Count() : 0;
        LevelData levelData = dataManager.GetLevelData(dataManager.GetCurrentWorldId(),dataManager.GetCurrentLevelId());
        
        // Every fill bar starts empty so the animation in FillScores runs from zero.
        chokoBadge.fillSprite.fillAmount = 0;
        hurtBadge.fillSprite.fillAmount = 0;
        ephiBadge.fillSprite.fillAmount = 0;
        hardcoreBadge.fillSprite.fillAmount = 0;
        secretsBadge.fillSprite.fillAmount = 0;

        // Choko
        if(!levelStatus.badges[0]) {
            // Example: 45 coins fill the bar to 0.45, and 100 coins fill it completely.
            chokoAmountToFill = data.nbCoins/100f;
            choko = true;
        }else {
            chokoBadge.AlreadyAchieved();
        }
        
        // Secrets
        if(!levelStatus.badges[1]) {
            // Example: 1 secret known before plus 1 found now gives 2/3, about 0.67.
            secretsAmountToFill = (nbSecretsBeforeUpdate + data.knownSecrets.Length)/3f;
            secrets = true;
        }else {
            secretsBadge.AlreadyAchieved();
        }

        // Hurt
        if(!levelStatus.badges[2])
        {
            // The no-hurt bar is set to fill completely whenever that badge is not yet held.
            hurtAmountToFill = 1;
            hurt = true;
        }else {

            hurtBadge.AlreadyAchieved();
        }

        // Ephi
        if(!levelStatus.badges[3]) {
            ephiBadge.label.text = localizationManager.GetText("[BADGE_EPHI_DESC]");
            // Whole seconds are compared, so 59.9 s counts against a 59 s target. Because
            // completedOnce is read before the save, a first completion never fills this bar.
            bool timeAchieved = (int)data.achievedTime <= (int)levelData.timeToAchieve;
            if(levelStatus.completedOnce && timeAchieved) {
                ephiAmountToFill = timeAchieved?1:0;
                didEphi = true;
            }
            ephi = true;
        }else {
            ephiBadge.AlreadyAchieved();
        }
        
        // Hardcore
        if(!levelStatus.badges[4]) {
            // With hardcore mode on, the icon is coloured and the bar set to fill; otherwise the
            // icon is grey and the bar stays empty.
            if(playerDataManager.IsHardcoreModeOn()) {
                hardcoreBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Vipkrad";
                hardcore = true;
                didHardcore = true;
                hardcoreAmountToFill = 1;  
                hardcoreBadge.label.text = localizationManager.GetText("[BADGE_HARDCORE]");
            }else {
                didHardcore = false;
                hardcoreBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Vipkrad-grey";
                hardcoreAmountToFill = 0; 
                hardcoreBadge.label.text = localizationManager.GetText("[BADGE_HARDCORE]");
            }
        }else {
            hardcoreBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Vipkrad";
            hardcoreBadge.AlreadyAchieved();
        }

        // play end sound
        if(playerDataManager.SetCurrentLevelComplete(data) > 0)
        {
            // A positive return from saving the run plays the badge clip once.
            this.audioSource.PlayOneShot(clipToPlayOnBadgeEarned);       
        }

        // Update Badges
        if(choko) {
            if(levelStatus.badges[0]) {
                chokoBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Gratrok";
                chokoBadge.iconTweenScale.enabled = true;
                chokoBadge.iconTweenScale.Play(true);
            }else {
                chokoBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Gratrok-grey";
            }
        }
        if(secrets) {
            if(levelStatus.badges[1]) { 
                secretsBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Loumi";
                secretsBadge.iconTweenScale.Play(true);
                // Earning the secrets badge in this run also plays the artwork sound and reveals
                // the won-artwork prompt.
                wonArtworkSound.Play();
                wonArtworkObject.SetActive(true);
            }else {
                secretsBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Loumi-grey";
            }
        }
        if(hurt) {
            if(levelStatus.badges[2]) {
                hurtBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Marcus";
                hurtBadge.iconTweenScale.Play(true);
            }else {
                hurtBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Marcus-grey";
            }
        }
        if(ephi) {
            if(levelStatus.badges[3]) {
                ephiBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Ephi";
                ephiBadge.iconTweenScale.Play(true);
            }else {
                ephiBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Ephi-grey";
            }
        }
        if(hardcore) {
            if(levelStatus.badges[4]) {
                hardcoreBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Vipkrad";
                hardcoreBadge.iconTweenScale.Play(true);
            }else {
                hardcoreBadge.icon.spriteName = "[TEX]-[GUI]-Badge-Vipkrad-grey";
            }
        }


        StartCoroutine("FillScores");
    }

    /// <summary>
    /// After a one-second delay, lerps every fill bar and the coin and secret labels from their
    /// start values to their targets over fillDuration, one step per frame. It then snaps the bars
    /// whose goal was met to full and writes the exact final labels.
    /// </summary>
    private IEnumerator FillScores() {
        LevelData levelData = dataManager.GetLevelData(dataManager.GetCurrentWorldId(),dataManager.GetCurrentLevelId());
        yield return new WaitForSeconds(1f);
        fillTimer = Time.time;
        hurtBadge.label.text = localizationManager.GetText("[LEVEL_COMPLETE_HURT]");
        // The secrets bar and label set here are overwritten by the loop on its first frame.
        secretsBadge.fillSprite.fillAmount = secretsAmountToFill/3;
        secretsBadge.label.text = nbSecretsBeforeUpdate +" /3 ";
        
        while(fillTimer != -1 && Time.time - fillTimer <= fillDuration) {
            // durationPercent runs from 0 to 1; for example, one second in with fillDuration 2,
            // the coin label shows half the run's coins.
            float durationPercent = (Time.time - fillTimer) / fillDuration;

            chokoBadge.fillSprite.fillAmount = Mathf.Lerp(0, chokoAmountToFill, durationPercent);
            chokoBadge.label.text = "" + (int)Mathf.Lerp(0, currentEndLevelData.nbCoins, durationPercent) + "/100 " + localizationManager.GetText("[LEVEL_COMPLETE_CHOKO]");
            
            hurtBadge.fillSprite.fillAmount = Mathf.Lerp(0, hurtAmountToFill, durationPercent);

            // The secrets bar starts from the share known before the run, for example 1/3, rather
            // than from zero.
            secretsBadge.fillSprite.fillAmount = Mathf.Lerp(nbSecretsBeforeUpdate/3f, secretsAmountToFill, durationPercent);
            secretsBadge.label.text = "" + (int)Mathf.Lerp(nbSecretsBeforeUpdate, nbSecretsBeforeUpdate+currentEndLevelData.knownSecrets.Length, durationPercent) +" /3 "+ localizationManager.GetText("[LEVEL_COMPLETE_SECRETS]");

            ephiBadge.fillSprite.fillAmount = Mathf.Lerp(0, ephiAmountToFill, durationPercent);
            hardcoreBadge.fillSprite.fillAmount = Mathf.Lerp(0, hardcoreAmountToFill, durationPercent);
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
        
        // make sure to reach the max value
        if(currentEndLevelData.nbCoins == 100) {
            chokoBadge.fillSprite.fillAmount = 1;
        }
        hurtBadge.fillSprite.fillAmount = 1;
        if(didEphi && (int)currentEndLevelData.achievedTime <= (int)levelData.timeToAchieve) {
            ephiBadge.fillSprite.fillAmount = 1;
        }
        if(nbSecretsBeforeUpdate + currentEndLevelData.knownSecrets.Length == 3){
            secretsBadge.fillSprite.fillAmount = 1;
        }
        if(playerDataManager.IsHardcoreModeOn() && hardcore && didHardcore )
        {
            hardcoreBadge.fillSprite.fillAmount = 1;
        }
        
        // The final labels use the exact counts, because the last lerped value is truncated and
        // may fall short.
        chokoBadge.label.text = "" + currentEndLevelData.nbCoins + "/100 " + localizationManager.GetText("[LEVEL_COMPLETE_CHOKO]");
        secretsBadge.label.text = "" + (nbSecretsBeforeUpdate + currentEndLevelData.knownSecrets.Length) +" /3 "+ localizationManager.GetText("[LEVEL_COMPLETE_SECRETS]");


        // Tutorial
        for(int i = 0; i < associatedTutos.Length ; i ++)
        {
            // Each associated tutorial that becomes newly unlocked is shown once the scores have
            // finished.
            if(tutoManager.UnlockNewTuto(associatedTutos[i], string.Empty))
            {
                this.tutoDisplayManager.EnableTutorial(associatedTutos[i], false);
            }
        }
    }
}
