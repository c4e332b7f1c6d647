/*
 * Drives the settings panel of the main menu. EnableSettings and CloseSettings run timed tween
 * sequences that swap the main panel for the settings panel. The button handlers toggle sound,
 * swap the control layout, change language, reset saved progress and open the credits, and they
 * write choices through PlayerDataManager. Once GoToCredits sets clickedOnCredits, every other
 * handler returns at once, so no input is acted on while the credits scene loads; nothing here
 * clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SettingsManager : MonoBehaviour {

	private PlayerDataManager 		playerDataManager;
	private bool 					isSoundOn;
	private ControlsDispositionStyle controlStyle;
	
	public UISprite muteSprite;
	public UISprite wSprite;
	public UISprite jSprite;
	public GameObject panelToEnable;
	public TweenScale panelScale;
	public UISprite blackBG;
	public TweenPosition mainPanelTweenPos;
	public TweenAlpha[] mainPanelTweenAlphas;
	public UISprite[] spriteToActivate;
	public TweenAlpha bgSettingsTweenAlpha;
	private LocalizationManager 	localizationManager;
	private DataManager				dataManager;
	
	public UILabel 					optionsLabel;
	public UILabel 					muteLabel;
	public UILabel 					resetLabel;
	public UILabel 					switchLabel;
	public UILabel 					creditsLabel;
	public UISprite					flagSprite;
	public GameObject 				confirmResetPanel;
	public UILabel 					confirmResetInstructionsLabel;
	public UILabel 					confirmLabel;
	
	public JoyStickMenu mainMenu;
	public JoyStickMenu settingMenu;
	
	public GameObject switchController;
	private LoadingManager loadingManager;
	private bool clickedOnCredits;

	private void Start ()
	{		
		playerDataManager	= PlayerDataManager.GetInstance();
		dataManager 		= DataManager.GetInstance();
		loadingManager		= LoadingManager.GetInstance();
		localizationManager = dataManager.getLocalizationManager();
		// The plugin's music setting is saved first and then read back, so it overrides any stored
		// sound choice.
		if(CmBillingAndroid.Instance.IsMusicEnabled()){
			PluginManager.showlog("sound is true");
			isSoundOn = true;
			} 
		else {
			PluginManager.showlog("sound is false");
			isSoundOn = false;
			}
		
		playerDataManager.saveSound(isSoundOn);
		
		isSoundOn			= playerDataManager.IsSoundOn();

		controlStyle = playerDataManager.GetControlStyle();
		
		// Swapping the j and w sprite positions makes the layout match a non-REGULAR saved style;
		// GraphicSwitchControllers does the same swap.
		if(controlStyle != ControlsDispositionStyle.REGULAR)
		{
			Vector3 pos = jSprite.transform.localPosition;
			
			jSprite.transform.localPosition = wSprite.transform.localPosition;
			wSprite.transform.localPosition = pos;
		}
		
		// A TVMode of 1 in PlayerPrefs hides the control switch; 0 or no value shows it.
		if(PlayerPrefs.GetInt("TVMode", 0) == 1)
		{
			switchController.SetActive(false);	
		}
		else
		{
			switchController.SetActive(true);	
		}
		
		muteSprite.spriteName = isSoundOn ? "[TEX]-[GUI]-Sound-on" : "[TEX]-[GUI]-Sound-off";
		
		RefreshFlag();
	}
	
	private void RefreshFlag()
	{
		LanguageInformation info = playerDataManager.getCurrentLang();
		flagSprite.spriteName = info.flagSpriteName;
	}
	
	private void RefreshTexts()
	{
		optionsLabel.text = localizationManager.GetText("[MAIN-MENU_OPTIONS]");	
		muteLabel.text = localizationManager.GetText("[MAIN-MENU_MUTE]");	
		resetLabel.text = localizationManager.GetText("[MAIN-MENU_RESET]");		
		switchLabel.text = localizationManager.GetText("[MAIN-MENU_SWITCH]");
		creditsLabel.text = localizationManager.GetText("[MAIN-MENU_CREDITS]");	
		confirmResetInstructionsLabel.text = localizationManager.GetText("[MAIN-MENU_CONFIRM_RESET]");	
		confirmLabel.text = localizationManager.GetText("[YES]");		
	}
	
	public void EnableSettings()
	{
		StartCoroutine(DoEnableSettings());
		
		// Disabled right away, while the tween coroutine is still running, so the main menu takes
		// no input during the transition.
		mainMenu.enabled = false;
	}
	
	public void ChangeLanguage()
	{
		
		if(clickedOnCredits)
		{	
			return;
		}
		
		playerDataManager.OnChangeLanguage();
		RefreshFlag();
		RefreshTexts();
	}
	
	
	private IEnumerator DoEnableSettings()
	{	
		RefreshTexts();
		
		foreach(TweenAlpha t in mainPanelTweenAlphas)
		{
			t.enabled = true;
			t.Play(true);
		}
		
		bgSettingsTweenAlpha.Play(true);
		
		// The sequence allows 0.3 s for the fades, then 0.4 s for the slide, before the settings
		// panel appears and scales in.
		yield return new WaitForSeconds(0.3f);
		
		foreach(UISprite s in spriteToActivate)
		{
			s.enabled = false;	
		}
		
		mainPanelTweenPos.Play(true);
		
		yield return new WaitForSeconds(0.4f);
		
		panelToEnable.SetActive(true);
	
		panelScale.Play(true);
	}
	
	public void CloseSettings()
	{	
		if(clickedOnCredits)
		{
			return;
		}
		
		StartCoroutine("WaitForEndOfScale");
	}
	
	/// <summary>
	/// Runs DoEnableSettings in reverse: the panel scales out, then after 0.4 s the main panel and
	/// its fades are restored, and after another 0.4 s the background fades and main menu input
	/// returns.
	/// </summary>
	private IEnumerator WaitForEndOfScale()
	{
		panelScale.Play(false);
		
		yield return new WaitForSeconds(0.4f);
		
		panelToEnable.SetActive(false);
		
		foreach(UISprite s in spriteToActivate)
		{
			s.enabled = true;
		}
		
		mainPanelTweenPos.Play(false);
		
		foreach(TweenAlpha t in mainPanelTweenAlphas)
		{
			t.enabled = true;
			t.Play(false);
		}
		
		yield return new WaitForSeconds(0.4f);
		
		bgSettingsTweenAlpha.Play(false);
	
		mainMenu.enabled = true;
		
	}
	
	public void SwitchControllers()
	{
		if(clickedOnCredits)
		{		
			return;
		}
		
		GraphicSwitchControllers();
		
		// Saved after the toggle, so the stored value is the new style.
		playerDataManager.saveControlStyle((int)controlStyle);
	}
	
	private void GraphicSwitchControllers() 
	{
		if(clickedOnCredits)
		{
			return;
		}
		
		// Both branches swap the two sprite positions the same way; only the new enum value
		// differs.
		if(controlStyle == ControlsDispositionStyle.GOOFY)
		{
			controlStyle = ControlsDispositionStyle.REGULAR;
			
			Vector3 pos = jSprite.transform.localPosition;
			
			jSprite.transform.localPosition = wSprite.transform.localPosition;
			wSprite.transform.localPosition = pos;
		}
		else
		{
			controlStyle = ControlsDispositionStyle.GOOFY;
			
			Vector3 pos = jSprite.transform.localPosition;
			
			jSprite.transform.localPosition = wSprite.transform.localPosition;
			wSprite.transform.localPosition = pos;
		}
	}
	
	public void AskForResetProgression()
	{	
		if(clickedOnCredits)
		{
			return;
		}
		
		confirmResetPanel.SetActive(true);
		
		// Menu input is off while the confirm box is up; CloseResetProgressionConfirmBox turns it
		// back on.
		settingMenu.enabled = false;
	}
	
	public void ResetProgression()
	{
		if(clickedOnCredits)
		{
			return;
		} 
		
		// Each of the six save files is deleted only if ES2.Exists finds it, so a missing file
		// does not stop the reset.
		string savePath = PlayerDataManager.GlobalSavePath + "/saves.txt";	
		
		if(ES2.Exists(savePath))
		{
			ES2.Delete(savePath);	
		}
		
		savePath = PlayerDataManager.GlobalSavePath + "/tutos.txt";	
		if(ES2.Exists(savePath))
		{
			ES2.Delete(savePath);	
		}
		
		savePath = PlayerDataManager.GlobalSavePath + "/pu.txt";
		if(ES2.Exists(savePath))
		{
			ES2.Delete(savePath);	
		}
		
		savePath = PlayerDataManager.GlobalSavePath + "/ach.txt";	
		if(ES2.Exists(savePath))
		{
			ES2.Delete(savePath);	
		}
		
		savePath = PlayerDataManager.GlobalSavePath + "/conf.txt";	
		if(ES2.Exists(savePath))
		{
			ES2.Delete(savePath);	
		}
		savePath = PlayerDataManager.GlobalSavePath + "/gift.txt";	
		if(ES2.Exists(savePath))
		{
			ES2.Delete(savePath);	
		}
		
		// Player data is reloaded after the files are gone, and then the box closes, which
		// re-enables the settings menu.
		playerDataManager.LoadPlayerData(true);
		
		CloseResetProgressionConfirmBox();
	}
	
	public void CloseResetProgressionConfirmBox()
	{
		if(clickedOnCredits)
		{
			return;	
		}
		
		confirmResetPanel.SetActive(false);
		
		settingMenu.enabled = true;
	}
	
	public void ToggleMute()
	{
		if(clickedOnCredits)
		{
			return;	
		}
		
		isSoundOn = !isSoundOn;
		
		playerDataManager.saveSound(isSoundOn);
		
		muteSprite.spriteName = isSoundOn ? "[TEX]-[GUI]-Sound-on" : "[TEX]-[GUI]-Sound-off";
	}
	
	public void GoToCredits()
	{
		clickedOnCredits = true;
		
		loadingManager.LoadScene("Credits", false);
	}

}
