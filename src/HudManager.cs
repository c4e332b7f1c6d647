/*
 * Drives the in-level HUD: the pre-level panel, the countdown and fade-in of the in-game panels,
 * the heart sprites, the coin counters and the running chrono. Awake caches the singletons and
 * draws the starting hearts. DisplayPreLevel shows the pre-game panel, and Activate later tweens
 * it out and brings the in-game panel in, optionally after a 3-2-1 countdown. The chrono advances
 * in LateUpdate only while startTime is non-negative, and time run before a death is carried in
 * lastChrono until StopTime folds it into finalTime. Pausing toggles Time.timeScale, and input
 * keys reach the player controller by message name.
 */
using System.Collections;
using UnityEngine;
public class HudManager : MonoBehaviour {

    private PlayerDataManager playerDataManager;
    private DataManager dataManager;
    
    //Graphics
    public GameObject chokoPanel;
    public GameObject panelPreGame;
    public TweenScale panelPreGameScale;
    public TweenPosition panelBadgesPosition;
    public GameObject panelInGame;
    public AchievementPopUp  inGameAchievementPopUp;
    public BonusManager bonusManager;

    public CoinManager coinManager;
    public UILabel chrono;
    public UISprite[] healthSprites;
    public UILabel[] coinCounter;

	private PlayerController playerController;
	private PlayerHealthManager healthManager;
	private RunnerData runnerData;
	
    private int maxHealth;
    private string currentTimeElapsed;


    public TweenAlpha[] alphaTweens; //tween in game
    public TweenAlpha[] preLevelAlphaTweens; //tween in prelevel
    public GameObject pausePanel;
    public GameObject[] objectsToHideOnPause;

    private float currentHP;
    private bool pushedReturn;
    
    // Touch sprites
    public UISprite jumpButton;
    public UISprite hitButton;

    // ref
    LoadingManager loadingManager;
     

    public UILabel countdownLabel;
    public TweenAlpha countdownLabelAlpha;
    [HideInInspector]
    public bool countDownDisplayed = false;
    [HideInInspector]
    public bool preLevelDisplayed = false;
    public GameObject levelCompleteScreen;
		
	public GameObject ephiPanel;
	public UILabel ephiLabel;

    private float finalTime;
    private float currentTimeBonus;

    private bool changedOnGoofy = false;
    
    // Sounds
    public FxController sfxController;
    MusicController musicController;  

    // Tuto
    public TutorialDisplayManager tutoDisplayManager;
    public TutorialData[] associatedTutos;
    TutoManager tutoManager;

    /// <summary>
    /// Read in Start and set by EnableHitButton; while false, ActivateStart disables the hit
    /// button.
    /// </summary>
    bool isHitUnlocked = false;
    bool isDashUnlocked = false;

    bool _paused = false;
    
    EndLevelData currentEndLevelData;
    
    bool displayBonus = false;
    /// <summary>
    /// Time.time at which Begin started the chrono; -1 means the chrono is stopped and LateUpdate
    /// leaves its label alone.
    /// </summary>
    private float startTime = -1;
    /// <summary>
    /// Time.time at which the touch buttons began fading from alpha 1 to overTimeFadeValueToReach
    /// over overTimeFadeDuration seconds; -1 means no fade is running.
    /// </summary>
    private float disappearOverTimeTimer = -1;
    private float overTimeFadeValueToReach = .3f;
    private float overTimeFadeDuration = 10;
    /// <summary>
    /// Seconds run before the last death, added back when the chrono restarts;
    /// OnPlayerRespawnedAndResetTime clears it.
    /// </summary>
    float lastChrono = 0;

    /// <summary>
    /// Start of the bonus window that LateUpdate measures; -1 when no bonus is shown.
    /// </summary>
    float bonusTimeTimer = -1;

    /// <summary>
    /// Set by the first OnPlayerDie and cleared at the end of PlayDeath, so repeated death calls
    /// inside that window are ignored.
    /// </summary>
    bool dead = false;

    private int nbTimesHurt = 0;

    #region Property
    public int HurtTimes
    {
        get { return nbTimesHurt; }
    }
   
    public bool Paused
    {
        get { return _paused; }
        set{ 
            _paused = value; 
        }
    }
    #endregion

    
    
    private void Awake() {
        dataManager = DataManager.GetInstance();
        playerDataManager = PlayerDataManager.GetInstance();
        loadingManager = LoadingManager.GetInstance();

        musicController = MusicController.GetInstance();
        tutoManager = TutoManager.GetInstance();
        playerController = PlayerController.GetInstance();
        healthManager = playerController.healthManager;
        runnerData = playerController.data;
        
        RefreshStartHealth(runnerData.startHealth);
    }

    private void EnablePowerUps(ActivatedPowerUpData[] powerUps)
    {
        // Only the first power-up entry is checked; its level indexes the static levelData table
        // to get the bonus seconds that are later subtracted from the chrono.
        if (powerUps[0].activated)
        {
            currentTimeBonus = dataManager.GetPowerUpStaticData(0).levelData[powerUps[0].level];
            if (currentTimeBonus > 0)
            {
                displayBonus = true;
                bonusTimeTimer = Time.time;
            }
        }
        else
        {
            currentTimeBonus = 0;
            displayBonus = false;
            bonusTimeTimer = -1;
        }
    }

    private void RefreshStartHealth(int maxStartHealth)
    {
        maxHealth = maxStartHealth;
        currentHP = maxHealth;

        for(int i =0;i<healthSprites.Length; i++) {
            // Example: with five sprites and a start health of 3, indices 0 to 2 show full hearts
            // and indices 3 and 4 are hidden.
            if(i >= currentHP) {
                healthSprites[i].enabled = false;
            }else {
                healthSprites[i].enabled = true;
                healthSprites[i].spriteName = "[TEX]-[GUI]-HearthFull";
            }
        }
    }


    // Update the coin UI
    private void Refresh() {
        // Writes the saved total coin count to every counter; ActivateStart later overwrites
        // counter 1 with the coins of the current run.
        foreach(UILabel counter in coinCounter)
            counter.text = "x"+playerDataManager.globalData.nbCoins;
    }

    public void DisplayPreLevel(){
        playerDataManager = PlayerDataManager.GetInstance();
        preLevelDisplayed = true;
        
        // show
        panelPreGame.SetActive(true);
        chokoPanel.SetActive(true);
        panelPreGameScale.Play(true);
        panelBadgesPosition.Play(true);
        foreach(TweenAlpha tween in preLevelAlphaTweens) {
            tween.Play(true);
        }

        // UI
        Refresh();

        // Each associated tutorial that UnlockNewTuto reports as newly unlocked is shown here.
        for(int i = 0; i < associatedTutos.Length ; i ++)
        {
            if(tutoManager.UnlockNewTuto(associatedTutos[i], string.Empty))
            {
                this.tutoDisplayManager.EnableTutorial(associatedTutos[i], false);
            }
        }
        
        
    }

    public void OnGoButtonPressed(){
        // Clearing marcusIsReloading lets OnPauseButtonPressed work again after OnRetryPressed has
        // set it.
        preLevelDisplayed = false;
        dataManager.marcusIsReloading = false;
    }
    
    public void OnMapButtonPressed() {
		loadingManager.LoadScene("Map", false); 
    }

    private void OpenLevelCompletePanel(EndLevelData data) {
        currentEndLevelData = data;
        StartCoroutine(DoOpenLevelCompletePanel());
    }

    /// <summary>
    /// Stops the music and plays the win sound, then waits two seconds. The end data then reach the
    /// level-complete screen through the message name LoadEndOfLeveData, so a component on that
    /// object needs a method with that name, such as LevelCompleteManager's.
    /// </summary>
    private IEnumerator DoOpenLevelCompletePanel() {
        
        if(musicController != null)
            musicController.stopSound();
        
        sfxController.PlaySound("END_LEVEL_WIN",false);
        yield return new WaitForSeconds(2f);
        levelCompleteScreen.SetActive(true);
        levelCompleteScreen.SendMessage("LoadEndOfLeveData",currentEndLevelData);
    }

    public void EnableHitButton() {
        this.isHitUnlocked = true;
        this.hitButton.enabled = true;
    }

    #region Activate
    private IEnumerator ActivateStart(bool activateCountdown) {
        // Without a countdown, the bottom panel and both buttons appear at full alpha at once and
        // the button fade starts now. With a countdown, WaitBeforeFadeOverTime starts the fade
        // instead.
        if(!activateCountdown){
            // display imidiatly
            
            foreach(TweenAlpha tween in alphaTweens) {
                if(tween.gameObject.name == "Panel-Bottom")
                {
                    tween.GetComponent<UIPanel>().alpha = 1f;
                    this.jumpButton.alpha = 1;
                    this.hitButton.alpha = 1;
                }
            }

            //set time for disappear over xx time
            disappearOverTimeTimer = Time.time;
        }

        // change for goofy
        if(!changedOnGoofy)
        {
            // Swaps the left and right anchors of the jump and hit buttons; changedOnGoofy stops a
            // later Activate from swapping them back.
            if(playerDataManager.GetControlStyle() == ControlsDispositionStyle.GOOFY)
            {
                changedOnGoofy = true;

                UIRect.AnchorPoint[] anchorsJump = new UIRect.AnchorPoint[] { jumpButton.leftAnchor, jumpButton.rightAnchor };
                UIRect.AnchorPoint[] anchorsHit = new UIRect.AnchorPoint[] { hitButton.leftAnchor, hitButton.rightAnchor };

                jumpButton.leftAnchor = anchorsHit[0];
                jumpButton.rightAnchor = anchorsHit[1];

                hitButton.leftAnchor = anchorsJump[0];
                hitButton.rightAnchor = anchorsJump[1];
            }
        }

        // TUTO
        if(!isHitUnlocked) {
            this.hitButton.enabled = false;
        }
        
        // Ephi
        PlayerMapLevelStatus levelStatus = playerDataManager.GetPlayerLevelStatus(dataManager.GetCurrentWorldId(),dataManager.GetCurrentLevelId());
        LevelData levelData = DataManager.GetInstance().GetLevelData(dataManager.GetCurrentWorldId(),dataManager.GetCurrentLevelId());
        
        // The timing-target panel appears only for a level already finished whose badge 3 is not
        // yet earned, and its label shows the target time formatted.
        if(levelStatus.completedOnce && !levelStatus.badges[3]) {
            ephiPanel.SetActive(true);
            ephiLabel.text = MathTools.formatTime(levelData.timeToAchieve);
        }else{
            ephiPanel.SetActive(false);
        }

        // Index 1 of coinCounter is the counter that OnCoinPickUp updates during play, so the
        // array needs at least two entries.
        coinCounter[1].text = "x"+ coinManager.NbCoin;

        // The pre-game tweens play in reverse, and the panel is deactivated only after the
        // one-second wait.
        panelPreGameScale.Play(false);
        panelBadgesPosition.Play(false);
        foreach(TweenAlpha tween in preLevelAlphaTweens) {
            tween.Play(false);
        }
        yield return new WaitForSeconds(1f);        
        panelPreGame.SetActive(false);
        
        // in game
        panelInGame.SetActive(true);
        pausePanel.SetActive(false);
         
        // Fade On Tuto
        
        if(activateCountdown){
            foreach(TweenAlpha tween in alphaTweens) {
                tween.Play(true);
            }
        }else{
            // Without a countdown the bottom panel is held at full alpha instead of being faded in
            // again.
            foreach(TweenAlpha tween in alphaTweens) {
                if(tween.gameObject.name != "Panel-Bottom")
                    tween.Play(true);
                else{
                    tween.GetComponent<UIPanel>().alpha = 1f;
                    this.jumpButton.alpha = 1;
                    this.hitButton.alpha = 1;
                }
            }
        }

        if(activateCountdown) // if countdown, wait end to fade tuto
            StartCoroutine("WaitBeforeFadeOverTime");
    }

    public void Activate(bool activateCountdown) {
        // The coroutine is started by name, with the flag passed as its single argument.
        StartCoroutine("ActivateStart", activateCountdown);
    }

    /// <summary>
    /// Shows 3, 2 and 1 one second apart, then the start word, and hides the label after one more
    /// second; the touch-button fade starts two seconds later. WaitForSeconds follows
    /// Time.timeScale, so a pause stalls this countdown, and OnPauseButtonPressed pauses its audio
    /// to match.
    /// </summary>
    private IEnumerator WaitBeforeFadeOverTime() {
        countdownLabel.enabled = true;
        if(countdownLabel.audio != null)
            countdownLabel.audio.Play();
        countdownLabelAlpha.Play(true);
        countdownLabel.text = "" + 3;
        yield return new WaitForSeconds(1f);
        countdownLabel.text = "" + 2;
        yield return new WaitForSeconds(1f);
        countdownLabel.text = "" + 1;
        yield return new WaitForSeconds(1f);
        countdownLabel.text = "出发!";
        countdownLabelAlpha.Play(false);
        yield return new WaitForSeconds(1f);
        countDownDisplayed = false;
        countdownLabel.enabled = false;
        yield return new WaitForSeconds(2f);
        disappearOverTimeTimer = Time.time;
    }
    
    #endregion

    private void Hide() {
        foreach(TweenAlpha tween in alphaTweens) {
            tween.Play(false);
        }
    }

    private void Start(){
        // The unlock flags are read in Start, which Unity runs after every Awake in the scene.
        isHitUnlocked = playerDataManager.IsHitUnlocked();
        isDashUnlocked = playerDataManager.IsDashUnlocked();
    }

    /// <summary>
    /// The chrono shows "--:--" for the bonus seconds, then counts from zero;
    /// the level key is the first nine characters of the scene name ("Level-1-2"), which must be at
    /// least nine long.
    /// </summary>
    private void Begin() {
        startTime = Time.time;
        Umeng.GA.StartLevel(Application.loadedLevelName.Substring(0,9));
    }
    
    /// <summary>
    /// Example: with startTime 20 and a death at Time.time 50, lastChrono grows by 30 and the
    /// chrono is stopped and blanked; after a respawn and Begin it resumes from 30.
    /// </summary>
    private void OnPlayerDie() {
        if (dead)
        {
            return;
        }
        dead = true;

        StartCoroutine("PlayDeath");
        lastChrono += Time.time - startTime;
        startTime = -1;
        chrono.text = "";
		
        Umeng.GA.FailLevel(Application.loadedLevelName.Substring(0,9));
    }

    /// <summary>
    /// Waits 1.8 seconds in total before the death sound, then lets OnPlayerDie run again.
    /// </summary>
    private IEnumerator PlayDeath() {
        yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.8f);
        sfxController.PlaySound("END_LEVEL_DEATH",false);
        dead = false;
    }

    /// <summary>
    /// Works like OnPlayerRespawned, but drops the carried-over time so the next run counts from
    /// zero.
    /// </summary>
    private void OnPlayerRespawnedAndResetTime(float newHP) {
        OnPlayerRespawned(newHP);
        lastChrono = 0;
    }
 
    private void OnPlayerRespawned(float newHP) {
        // Clears the time bonus and stops the chrono until Begin runs again; the hearts are
        // redrawn from newHP and maxHealth stays unchanged.
        currentTimeBonus = 0;
        pushedReturn = false;
        currentHP = newHP;
        startTime = -1;
        // update healt
        for(int i =0;i<healthSprites.Length; i++) {
            if(i >= currentHP) {
                healthSprites[i].enabled = false;
            }else {
                healthSprites[i].enabled = true;
                healthSprites[i].spriteName = "[TEX]-[GUI]-HearthFull";
            }
        }
        
    }

    private void OnHurt(float newHP) {
        nbTimesHurt++;
        currentHP = newHP;
        // Hearts at indices at or above the new HP switch to the empty sprite but keep their
        // enabled state. For example, HP dropping from 3 to 2 empties heart 2, and hearts that
        // were already hidden stay hidden.
        for(int i =0;i<healthSprites.Length; i++) {
            if(i >= currentHP){
                healthSprites[i].spriteName = "[TEX]-[GUI]-HearthEmpty";
            }   
        }
    }

    public void SetRestoredValues(EndLevelData data)
    {
        // Copies the hurt count and coin total from saved end data and redraws the in-game coin
        // counter.
        nbTimesHurt = data.hurtTimes;
        coinManager.NbCoin = data.nbCoins;
        coinCounter[1].text = "x"+ coinManager.NbCoin;
    }

    public void OnMainMenuPressed() {
        // The joystick menu on the [INVENTORY] object is re-enabled and the time scale reset to 1,
        // because a pause may have left it at 0 and Time.timeScale carries over into the next
        // scene.
        JoyStickMenu control = GameObject.Find("[INVENTORY]").GetComponent<JoyStickMenu>();
        control.enabled = true;
        
        Time.timeScale = 1;
        playerController.speedController.StopRunning(true);
		loadingManager.LoadScene("Map", false);
    }



    public void StopTime() {
        // Example: started at 10 and stopped at 75, with a 5 s bonus and 30 s carried over, gives
        // 75 - 10 - 5 + 30 = 90 seconds. This must run before OnLevelComplete, which only returns
        // the stored value.
        finalTime = Time.time - startTime - currentTimeBonus + lastChrono;
        startTime = -1;
    }

    /**
     * Return final time in seconds, to be used for badge and whatnot.
     */
    public float OnLevelComplete() {
        Umeng.GA.FinishLevel(Application.loadedLevelName.Substring(0,9));
        
        return finalTime;
    }

    public void OnRetryPressed() {
        JoyStickMenu control = GameObject.Find("[INVENTORY]").GetComponent<JoyStickMenu>();
        control.enabled = true;

        // Setting marcusIsReloading blocks the pause button until OnGoButtonPressed clears it.
        dataManager.marcusIsReloading = true;
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        if(musicController != null) {
            musicController.stopSound();
        }
        playerController.speedController.StopRunning(true);
        loadingManager.LoadScene(Application.loadedLevelName, false);
    }

    public void OnPauseButtonPressed() {
        // Pausing is ignored while the player is dead or a reload is pending.
        if(playerController.deathManager.isDead || dataManager.marcusIsReloading) {
            return;
        }
        
        JoyStickMenu control = GameObject.Find("[INVENTORY]").GetComponent<JoyStickMenu>();
        control.enabled = !control.enabled;

        Paused = !Paused;
        pausePanel.SetActive(Paused);
        foreach(GameObject go in objectsToHideOnPause) {
            go.SetActive(!Paused);
        }
        // Under a time scale of 0, Time.time stops advancing, so the chrono and the button fade
        // both hold still during the pause.
        Time.timeScale = Paused?0:1;
        // The countdown audio is paused or resumed only while the countdown label is showing.
        if(countdownLabel.audio != null && countdownLabel.enabled) {
            if(Paused){
                countdownLabel.audio.Pause();
            }else{
                countdownLabel.audio.Play();    
            }
        }
    }

    private void OnCoinPickUp(int newNbCoin){
        coinCounter[1].text = "x"+newNbCoin;
    }

    private void LateUpdate(){
        
        if(startTime >= 0 ) {
            // Example: begun at 10 with no bonus and 30 s carried over, at Time.time 25 the chrono
            // shows 25 - 10 + 30 = 45 seconds.
            currentTimeElapsed = MathTools.formatTime(Time.time-startTime- currentTimeBonus + lastChrono);
            chrono.text = "" + currentTimeElapsed;
            // Once currentTimeBonus seconds have passed since bonusTimeTimer, the bonus flags are
            // cleared and later frames show only the time.
            if(displayBonus && Time.time - bonusTimeTimer < currentTimeBonus) {
                chrono.text = "--:--";
            }else if(displayBonus && Time.time - bonusTimeTimer >= currentTimeBonus) {
                bonusTimeTimer = -1;
                displayBonus = false;
            }
        }

        if(disappearOverTimeTimer != -1 && Time.time - disappearOverTimeTimer < overTimeFadeDuration) {
            // Example: 5 s into the 10 s fade, timePercent is 0.5 and the alpha is Lerp(1, 0.3,
            // 0.5) = 0.65.
            float timePercent = (Time.time - disappearOverTimeTimer) / overTimeFadeDuration;
            float currentValue = Mathf.Lerp(1, overTimeFadeValueToReach, timePercent);
            this.jumpButton.alpha = currentValue;
            this.hitButton.alpha = currentValue;
        }
        else if(disappearOverTimeTimer != -1 && Time.time - disappearOverTimeTimer >= overTimeFadeDuration) {
            // When the fade ends, the alpha is pinned to the target and the timer reset to -1 so
            // the fade stops.
            disappearOverTimeTimer = -1;
            this.jumpButton.alpha = overTimeFadeValueToReach;
            this.hitButton.alpha = overTimeFadeValueToReach;
        }
    }

    public void Update() {
        // The down arrow or joystick x drives hit, and the up arrow, joystick button 0 or enter1
        // drives jump; presses and releases are forwarded separately.
        if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(JoyStickConfig.x))
        {
            HitButtonPressed();
        }
        if(Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(JoyStickConfig.x))
        {
            HitButtonReleased();
        }
        if(Input.GetKeyDown(KeyCode.UpArrow)
        || Input.GetKeyDown(KeyCode.JoystickButton0)
        || Input.GetKeyDown(JoyStickConfig.enter1))
        {
            JumpButtonPressed();
        }
        if(Input.GetKeyUp(KeyCode.UpArrow)
        || Input.GetKeyUp(KeyCode.JoystickButton0)
        || Input.GetKeyUp(JoyStickConfig.enter1))
        {
            JumpButtonReleased();
        }
        
        //Pause
        if(Input.GetKeyDown(JoyStickConfig.b)
        || Input.GetKeyDown(KeyCode.Escape))
        {
            // Without joystick support this returns from Update, which also skips the time-scale
            // keys below for that frame.
            if (!JoyStickMenu.isSupportJoystick)
            {
                return;
            }
            OnPauseButtonPressed();
        }


        //stop running
        if(Input.GetKeyDown(KeyCode.Q)) {
            // Q sets the time scale to 0 and W sets it back to 1, and the current scale is logged
            // every frame.
            Time.timeScale = 0;
        }
        if(Input.GetKeyDown(KeyCode.W)) {
            Time.timeScale = 1;
        }
        Debug.Log(Time.timeScale);
    }

    public void HitButtonPressed() {
        // The handler is reached by message name on the player controller.
        playerController.SendMessage("OnHitButtonPressed");
    }

    public void HitButtonReleased() {
        playerController.SendMessage("OnHitButtonReleased");
    }

    public void JumpButtonPressed() {
        playerController.SendMessage("OnJumpButtonPressed");
    }

    public void JumpButtonReleased() {
        playerController.SendMessage("OnJumpButtonReleased");
    }
}
