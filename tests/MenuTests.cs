/*
 * Exercises the main-menu screens (settings, credits, gallery, achievements, bonus shop, coin
 * packs and joystick navigation) by building each screen component on its own and calling its
 * handlers or feeding it key presses. Screen creates a component on an inactive object, lets the
 * test fill fields, wires the remaining UI fields with child objects, then activates it so its
 * startup code sees a complete screen. Prefab turns such a screen into an asset for screens that
 * instantiate rows or thumbnails. Tests then advance the engine by frames or seconds and check
 * saved files, profile state and labels, often after Restart to prove values persist.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Main menu screens, each built as its scene holds it and driven by its handlers.</summary>
public class MenuTests : GameTest
{
	// Builds a screen inactive, wires every empty UI field with a child object (tweens disabled,
	// panels and dialogs inactive, arrays of n), lets the test set the rest, then activates it.
	static T Screen<T>(Action<T> set = null, int n = 4) where T : MonoBehaviour
	{
		// Starting inactive keeps the component's startup from running before its fields are
		// filled; the activation at the end lets it start against the finished wiring.
		T m = Boot.Inactive(typeof(T).Name).AddComponent<T>();
		// The test's own values come first, so the loop below sees those fields as non-null and
		// leaves them alone.
		if (set != null) set(m);
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			// For array fields the element type is what gets tested and created, so a UILabel[]
			// field receives n labels.
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// Anything else, such as strings, numbers or data objects, keeps its default, which is
			// why tests set fields like data or worlds themselves.
			if (f.IsStatic || f.GetValue(m) != null || (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))) continue;
			if (!f.FieldType.IsArray) { f.SetValue(m, Part(m, t, f.Name)); continue; }
			Array a = Array.CreateInstance(t, n);
			// Elements are named after the field plus their index, for example quantities0 to
			// quantities7 when n is 8.
			for (int i = 0; i < n; i++) a.SetValue(Part(m, t, f.Name + i), i);
			f.SetValue(m, a);
		}
		m.gameObject.SetActive(true);
		return m;
	}

	static object Part(Component owner, Type t, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = owner.transform;
		// Names containing anel or ialog, like confirmResetPanel or confirmDialogObject, start
		// inactive so tests can assert that the screen opened them; all other GameObjects start
		// active.
		if (t == typeof(GameObject)) { go.SetActive(!name.Contains("anel") && !name.Contains("ialog")); return go; }
		Component c = go.AddComponent(t);
		// Tweens stay off until screen code enables them, so a test can read enabled to see
		// whether one was played.
		if (c is UITweener) ((Behaviour)c).enabled = false;
		return c;
	}

	/// <summary>
	/// n sets the template's array sizes, for instance four level sprites per achievement row;
	/// after Engine.MakeAsset the object is handed to the screen under test as its prefab field.
	/// </summary>
	static GameObject Prefab<T>(int n, Action<T> set = null) where T : MonoBehaviour
	{
		GameObject go = Screen<T>(set, n).gameObject;
		Engine.MakeAsset(go);
		return go;
	}

	static void Key(KeyCode k)
	{
		// Press and release fall in separate frames, so the key is down for one frame and up the
		// next, a single tap.
		Input.Press(k); Engine.Frame(); Input.Release(k); Engine.Frame();
	}

	static string Text(string key) { return Data.getLocalizationManager().GetText(key); }
	/// <summary>
	/// Paths lie under the test's save directory, which the reset and purchase tests also count
	/// files in.
	/// </summary>
	string SaveFile(string name) { return Path.Combine(save, name); }

	[Fact]
	public void SettingsMuteLanguageAndControlsAreSavedAcrossRestart()
	{
		// jSprite is a plain sprite made by the test; it sits at x = 1 before the first frame so a
		// later swap with wSprite shows up in the positions.
		SettingsManager s = Screen<SettingsManager>(m => m.jSprite = Make<UISprite>());
		s.jSprite.transform.localPosition = new Vector3(1, 0, 0);
		Engine.Frame();
		// On the first frame sound starts on and the controller switch is shown.
		Assert.Equal("[TEX]-[GUI]-Sound-on", s.muteSprite.spriteName);
		Assert.True(s.switchController.activeSelf);

		s.ToggleMute();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("[TEX]-[GUI]-Sound-off", s.muteSprite.spriteName);
		// Muting saves soundOn as false in conf.txt, read back through ES2's ?tag= syntax.
		Assert.False(ES2.Load<bool>(SaveFile("conf.txt") + "?tag=soundOn"));

		// french <-> english, wrapping at the end of the list
		string first = Profile.getSavedLanguage();
		s.ChangeLanguage();
		string second = Profile.getSavedLanguage();
		Assert.NotEqual(first, second);
		Assert.Equal(Profile.getCurrentLang().flagSpriteName, s.flagSprite.spriteName);
		// The confirm label follows the language at once: Yes for english, Oui otherwise.
		Assert.Equal(second == "english" ? "Yes" : "Oui", s.confirmLabel.text);
		Assert.Equal(Text("[MAIN-MENU_CREDITS]"), s.creditsLabel.text);
		s.ChangeLanguage();
		Assert.Equal(first, Profile.getSavedLanguage());
		// A third change leaves the saved language on second, which Restart later reads.
		s.ChangeLanguage();

		// Switching swaps the two sprites' positions: jSprite goes to the origin and wSprite takes
		// (1, 0, 0), and the saved style becomes GOOFY.
		s.SwitchControllers();
		Assert.Equal(Vector3.zero, s.jSprite.transform.localPosition);
		Assert.Equal(new Vector3(1, 0, 0), s.wSprite.transform.localPosition);

		// Restart reloads from the save files, so language, localized text and control style must
		// all come from disk.
		Restart();
		Assert.Equal(second, Profile.getSavedLanguage());
		Assert.Equal(second == "english" ? "Yes" : "Oui", Text("[YES]"));
		Assert.Equal(ControlsDispositionStyle.GOOFY, Profile.GetControlStyle());
		// a GOOFY start swaps the sprites laid out for REGULAR once
		s = Screen<SettingsManager>(m => m.jSprite = Make<UISprite>());
		s.jSprite.transform.localPosition = new Vector3(1, 0, 0);
		Engine.Frame();
		Assert.Equal(Vector3.zero, s.jSprite.transform.localPosition);
		s.SwitchControllers();
		// Switching from GOOFY gives REGULAR, so the style toggles between the two.
		Assert.Equal(ControlsDispositionStyle.REGULAR, Profile.GetControlStyle());
	}

	[Fact]
	public void SettingsStartTakesTheDeviceMusicSwitchAndTvMode()
	{
		// The device music switch is read on the first frame; turning it back on after that frame
		// shows the value was taken at start and not read again.
		CmBillingAndroid.Instance.MusicEnabled = false;
		// TV mode 1 hides the controller switch.
		PlayerPrefs.SetInt("TVMode", 1);
		SettingsManager s = Screen<SettingsManager>();
		Engine.Frame();
		CmBillingAndroid.Instance.MusicEnabled = true;
		Assert.Equal("[TEX]-[GUI]-Sound-off", s.muteSprite.spriteName);
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Profile.IsSoundOn());
		Assert.False(s.switchController.activeSelf);
		// Unmuting brings the listener volume back to 1 even though the screen started muted.
		s.ToggleMute();
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void SettingsResetDeletesEveryFileAndReloadsAnEmptyProfile()
	{
		Profile.BuyCoins(1000);
		Profile.UpgradePowerUp(0);
		Profile.UnlockLevel(0, 3);
		Profile.SetNewTutoKnown(1);
		Profile.SaveLevelStatus(Profile.GetPlayerLevelStatus(0, 1), 0);
		AchievementManager.GetInstance().SafeAddNewAchievementSensorData(AchievementType.HURT);
		ES2.Save<bool>(true, SaveFile("gift.txt") + "?tag=worldBoughtAccess1");
		SettingsManager s = Screen<SettingsManager>();
		Engine.Frame();
		// Six save files exist before the reset, so the empty directory afterwards shows the reset
		// deletes files and not only values.
		Assert.Equal(6, Directory.GetFiles(save).Length);

		// Asking opens the confirmation panel and disables the settings menu until the answer.
		s.AskForResetProgression();
		Assert.True(s.confirmResetPanel.activeSelf);
		Assert.False(s.settingMenu.enabled);
		// Confirming closes the panel, re-enables the menu, deletes every save file and reloads a
		// profile with no coins, upgrades, unlocks, tutorials or achievement counts.
		s.ResetProgression();
		Assert.False(s.confirmResetPanel.activeSelf);
		Assert.True(s.settingMenu.enabled);
		Assert.Empty(Directory.GetFiles(save));
		Assert.Equal(0, Profile.globalData.nbCoins);
		Assert.Equal(0, Profile.GetPlayerPowerUpLevel(0));
		Assert.Equal(MapNodeStatusType.LOCKED, Profile.GetLevelStatus(0, 3));
		Assert.False(Profile.GetPlayerLevelStatus(0, 1).completedOnce);
		Assert.False(Profile.IsTutoKnown(1));
		Assert.Equal(0, Profile.GetPlayerAchievementAmount((int)AchievementType.HURT));
	}

	CreditsManager credits;

	/// <summary>
	/// Scene loads build their contents here: MainMenu from Boot, and Credits as a credits screen
	/// scrolling to y 500, kept in credits for the test to inspect.
	/// </summary>
	void MenuScenes()
	{
		Engine.SceneBuilder = scene =>
		{
			if (scene == "MainMenu") Boot.BuildMainMenu();
			if (scene == "Credits") credits = Screen<CreditsManager>(c => c.yToReach = 500);
		};
	}

	[Fact]
	public void CreditsFromSettingsScrollThenInputLeavesAfterTheWait()
	{
		MenuScenes();
		SettingsManager s = Screen<SettingsManager>();
		Engine.Frame();
		// Once credits are requested, ChangeLanguage does nothing, as the unchanged saved language
		// shows; the scene itself changes on the next frame.
		s.GoToCredits();
		string lang = Profile.getSavedLanguage();
		s.ChangeLanguage();
		Assert.Equal(lang, Profile.getSavedLanguage());
		Engine.Frame();
		Assert.Equal("Credits", Application.loadedLevelName);

		// After three seconds the content has moved up towards the tween's target of 500.
		Engine.Run(3f);
		TweenPosition scroll = credits.creditsContent.GetComponent<TweenPosition>();
		Assert.True(credits.creditsContent.transform.localPosition.y > 0f);
		Assert.Equal(500f, scroll.to.y);
		// Escape during the first seconds doesn't leave the credits.
		Key(KeyCode.Escape);
		Assert.Equal("Credits", Application.loadedLevelName);
		// About 7.5 seconds in, a click does leave, one frame later.
		Engine.Run(4.5f);
		Input.ClickMouse(0);
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsEndOfScrollLeavesToMainMenu()
	{
		MenuScenes();
		LoadingManager.GetInstance().LoadScene("Credits", false);
		Engine.Frame();
		// At 31.5 seconds the content is near its target and the scene stays; one second more and
		// the end of the scroll loads MainMenu.
		Engine.Run(31.5f);
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.InRange(credits.creditsContent.transform.localPosition.y, 450f, 500f);
		Engine.Run(1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// the loading manager takes the next load
		LoadingManager.GetInstance().LoadScene("Credits", false);
		Engine.Frame();
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	/// <summary>
	/// Thumbnails come from a GalleryElement template with empty arrays; the grid and its centring
	/// component are made by the test, and worlds come from the static data.
	/// </summary>
	GalleryManager Gallery()
	{
		GameObject thumb = Prefab<GalleryElement>(0);
		return Screen<GalleryManager>(g =>
		{
			g.worlds = Data.staticWorlds;
			g.imagePrefab = thumb;
			g.mGrid = Make<UIGrid>("Grid");
			g.centerOnChild = g.mGrid.gameObject.AddComponent<UICenterOnChild>();
		});
	}

	[Fact]
	public void GalleryThumbnailsCentreAndSaveUnlockedArtworksByJoystick()
	{
		// Badge 1 of level 0-0 unlocks artwork 1-1; every other artwork stays locked.
		Profile.GetPlayerLevelStatus(0, 0).badges[1] = true;
		GalleryManager g = Gallery();
		Engine.Frame();
		// Twenty thumbnails plus the close button give 21 joystick buttons.
		Assert.Equal(20, g.mGrid.transform.childCount);
		Assert.Equal(21, g.galleryMenu.btns.Length);
		GalleryElement open = g.mGrid.transform.GetChild(0).GetComponent<GalleryElement>();
		GalleryElement locked = g.mGrid.transform.GetChild(1).GetComponent<GalleryElement>();
		Assert.Equal("Thumb-1-1", open.texture.mainTexture.name);
		// A locked thumbnail shows the placeholder pixel texture and no save icon.
		Assert.Equal("[TEX]-[GUI]-ImgPixel", locked.texture.mainTexture.name);
		Assert.False(locked.saveIconSprite.enabled);

		// close button, then the first thumbnail, which centres it
		Key(KeyCode.RightArrow);
		Key(KeyCode.RightArrow);
		Assert.Same(open.gameObject, g.centerOnChild.centeredObject);
		Assert.Equal(Text("[ARTWORK_1-1]"), g.imageTitle.text);
		// The selected unlocked thumbnail gets its save icon and collider and plays its scale and
		// alpha tweens.
		Assert.True(open.saveIconSprite.enabled && open.iconCollider.enabled);
		Assert.True(open.tweenScale.enabled && open.tweenAlpha.enabled);
		Key(KeyCode.Return);
		// Return on an unlocked artwork writes the PNG both to the save folder and to its Album
		// subfolder, then opens the confirmation dialog.
		Assert.True(File.Exists(SaveFile("Screen-1-1.png")));
		Assert.True(File.Exists(SaveFile("Album/Screen-1-1.png")));
		Assert.True(g.confirmDialogObject.activeSelf);
		Assert.Equal(Text("[GALLERY_DIALOG_SAVE_CONFIRM]"), g.confirmDialogLabel.text);
		g.OnCloseConfirmDialog();

		// a locked thumbnail shows its title, no save icon, and saves nothing
		Key(KeyCode.RightArrow);
		Assert.Equal(Text("[ARTWORK_1-2]"), g.imageTitle.text);
		Assert.False(open.saveIconSprite.enabled || locked.saveIconSprite.enabled);
		// Leaving the first thumbnail plays its scale tween backwards.
		Assert.Equal(-1f, open.tweenScale.playDirection);
		Key(KeyCode.Return);
		Assert.False(File.Exists(SaveFile("Screen-1-2.png")));
		Assert.False(g.confirmDialogObject.activeSelf);
	}

	[Fact]
	public void GalleryOpensAtStartWhenTheLevelCompleteScreenAsksForIt()
	{
		// The flag left by the level complete screen is used up at start: within a second it is
		// cleared, the gallery is open and the main menu disabled.
		Data.SetMainMenuViewToArtwork(true);
		GalleryManager g = Gallery();
		Engine.Run(1f);
		Assert.False(Data.IsMainmenuSetToArtworks());
		Assert.True(g.panelToEnable.activeSelf);
		Assert.False(g.mainMenu.enabled);
		Assert.Equal(Text("[GALLERY_TITLE]"), g.galleryTitle.text);
		// Closing takes effect within a second: panel hidden, main menu enabled again.
		g.ClosePanel();
		Engine.Run(1f);
		Assert.False(g.panelToEnable.activeSelf);
		Assert.True(g.mainMenu.enabled);
	}

	[Fact]
	public void AchievementListShowsTiersFromSavedAmountsAndIsBuiltOnce()
	{
		// Twelve counts of achievement type 0 and one secrets-upgrade count are saved, and Restart
		// makes the list read them from disk.
		for (int i = 0; i < 12; i++) AchievementManager.GetInstance().AddNewAchievementSensorData((AchievementType)0);
		AchievementManager.GetInstance().SafeAddNewAchievementSensorData(AchievementType.UPGRADE_SECRETS);
		Restart();
		// Each row has four level sprites and a drag-scroll component, which the list points at
		// its own scroll view.
		GameObject row = Prefab<AchievementElement>(4, e => e.gameObject.AddComponent<UIDragScrollView>());
		AchievementMenuManager a = Screen<AchievementMenuManager>(m => m.achievementPrefab = row);
		// Opening disables the main menu at once; the rows exist after a second.
		a.EnableAchMenu();
		Assert.False(a.mainMenu.enabled);
		Engine.Run(1f);
		Transform grid = a.mGrid.transform;
		Assert.Equal(35, grid.childCount);
		AchievementElement shark = grid.GetChild(0).GetComponent<AchievementElement>();
		// The shark row has its first tier lit and names 25 as the next target.
		Assert.Equal(Text("[ACH_KILL_MOB_SHARK_DESC]").Replace("[X]", "25"), shark.achDescription.text);
		Assert.Equal(new[] { true, false, false, false }, shark.levels.Select(s => s.spriteName.EndsWith("-on")).ToArray());
		Assert.Same(a.mView, grid.GetChild(0).GetComponent<UIDragScrollView>().scrollView);

		// 30-33 skip ids 6, 7, 11: secrets (32) has two tiers from II, the first one reached
		AchievementElement secrets = grid.Cast<Transform>().Select(t => t.GetComponent<AchievementElement>())
			.Single(e => e.achTitle.text == Text("[ACH_UPGRADE_SECRETS]"));
		Assert.Equal("I", secrets.nullLevel.text);
		Assert.Equal(new[] { "II", "III" }, secrets.levelLabels.Take(2).Select(l => l.text).ToArray());
		Assert.False(secrets.levels[2].enabled || secrets.levels[3].enabled);
		Assert.Equal(Text("[ACH_UPGRADE_SECRETS_DESC]").Replace("[X]", "2"), secrets.achDescription.text);
		Assert.Equal(new[] { true, false }, secrets.levels.Take(2).Select(s => s.spriteName.EndsWith("-on")).ToArray());

		// Closing and reopening keeps 35 rows, so reopening doesn't build the list again.
		a.ClosePanel();
		Engine.Run(1f);
		Assert.True(a.mainMenu.enabled);
		Assert.False(a.panelToEnable.activeSelf);
		a.EnableAchMenu();
		Engine.Run(1f);
		Assert.True(a.panelToEnable.activeSelf);
		Assert.Equal(35, grid.childCount);
	}

	[Fact]
	public void BonusShopBuyUpgradesWithCoinsCountsTheAchievementUpToTheTopLevel()
	{
		// Power-up 2 with three level sprites; its first level costs 500.
		BonusShopElement e = Screen<BonusShopElement>(b => b.data = Data.GetPowerUpStaticData(2), 3);
		Engine.Frame();
		Assert.Equal("x500", e.bonusPriceLabel.text);
		Assert.Equal(Text("[POWERUP_SECRETS_DESC]").Replace("[X]", "1"), e.bonusDescriptionLabel.text);
		Assert.True(e.buyCollider.enabled);

		// Without coins the purchase does nothing and counts no achievement.
		e.OnBuy();
		Assert.Equal(0, Profile.GetPlayerPowerUpLevel(2));
		Assert.Equal(0, Profile.GetPlayerAchievementAmount(32));

		// 1600 coins cover both levels: 1600 − 500 = 1100, then 1100 − 1000 = 100, leaving the top
		// level with price -- and the buy collider off.
		Profile.BuyCoins(1600);
		e.OnBuy();
		Assert.Equal(1, Profile.GetPlayerPowerUpLevel(2));
		Assert.Equal("x1000", e.bonusPriceLabel.text);
		Assert.Equal("[TEX]-[GUI]-Jauge-bonus-on", e.levelSprites[0].spriteName);
		e.OnBuy();
		Assert.Equal(100, Profile.globalData.nbCoins);
		Assert.Equal("--", e.bonusPriceLabel.text);
		Assert.False(e.buyCollider.enabled);
		// A further buy at the top changes neither level nor coins.
		e.OnBuy();
		Assert.Equal(2, Profile.GetPlayerPowerUpLevel(2));
		Assert.Equal(100, Profile.globalData.nbCoins);

		Restart();
		// Achievement 32 counted both purchases and was saved; achievement 30 is untouched.
		Assert.Equal(2, Profile.GetPlayerAchievementAmount(32));
		Assert.Equal(0, Profile.GetPlayerAchievementAmount(30));
		Assert.Equal(2, Profile.GetPlayerPowerUpLevel(2));
	}

	[Fact]
	public void CoinPacksUnpaidPurchaseGrantsNothing()
	{
		// Eight entries per array, one label per pack.
		BuyCoinsManager b = Screen<BuyCoinsManager>(null, 8);
		Assert.Equal("15000\n巧克力", b.quantities[6].text);
		b.waitingForBuyingToBeComplete.SetActive(true);
		// An unpaid purchase hides the waiting overlay; neither pack nor gift adds coins, unlocks,
		// Pay events or save files.
		b.OnBuyPack1();
		Assert.False(b.waitingForBuyingToBeComplete.activeSelf);
		b.OnBuyGift();
		Assert.Equal(0, Profile.globalData.nbCoins);
		Assert.Equal(MapNodeStatusType.LOCKED, Profile.GetLevelStatus(0, 3));
		Assert.DoesNotContain(Umeng.Analytics.Events, e => e.StartsWith("Pay"));
		Assert.Empty(Directory.GetFiles(save));
	}

	[Fact]
	public void CoinPacksPaidAddCoinsAndTheGiftUnlocksEverythingOnce()
	{
		// The plugin now answers every purchase as paid.
		PluginManager.AnswerPaid = true;
		BuyCoinsManager b = Screen<BuyCoinsManager>(null, 8);
		// Pack 3 adds 1500 coins, refreshes the amount labels and reports a Pay event with index
		// 6.
		b.OnBuyPack3();
		Assert.Equal(1500, Profile.globalData.nbCoins);
		Assert.Equal("X1500", b.chokoAmountToRefresh[0].text);
		Assert.Contains("Pay 6 移动 1500", Umeng.Analytics.Events);

		// The gift adds 5000 coins (1500 to 6500) and opens world 3 up to level 4; a second gift
		// adds nothing.
		b.OnBuyGift();
		Assert.Equal(6500, Profile.globalData.nbCoins);
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetLevelStatus(3, 4));
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetPlayerWorldStatus(3).status);
		b.OnBuyGift();
		Assert.Equal(6500, Profile.globalData.nbCoins);

		// The gift's once-only state is saved: after Restart a fresh screen still refuses it.
		Restart();
		Assert.Equal(6500, Profile.globalData.nbCoins);
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetLevelStatus(3, 4));
		b = Screen<BuyCoinsManager>(null, 8);
		b.OnBuyGift();
		Assert.Equal(6500, Profile.globalData.nbCoins);
	}

	[Fact]
	public void JoystickMenuMovesOverActiveButtonsAndIsDeafWhileDisabled()
	{
		SettingsManager s = Screen<SettingsManager>();
		// Three buttons under the main menu, the middle one made inactive below.
		GenericButton[] b = new GenericButton[3];
		for (int i = 0; i < 3; i++)
		{
			b[i] = Screen<GenericButton>();
			b[i].transform.parent = s.mainMenu.transform;
		}
		b[1].gameObject.SetActive(false);
		s.mainMenu.btns = b.Select(x => x.gameObject).ToArray();
		Engine.Frame();
		// A button counts as selected when its selector is active in the hierarchy.
		Func<bool[]> lit = () => b.Select(x => x.selector.activeInHierarchy).ToArray();
		Assert.Equal(new[] { false, false, false }, lit());

		// Down first selects button one, then skips the inactive one; Right and Up wrap around the
		// ends.
		Key(KeyCode.DownArrow);
		Assert.Equal(new[] { true, false, false }, lit());
		Key(KeyCode.DownArrow);
		Assert.Equal(new[] { false, false, true }, lit());
		Key(KeyCode.RightArrow);
		Assert.Equal(new[] { true, false, false }, lit());
		Key(KeyCode.UpArrow);
		Assert.Equal(new[] { false, false, true }, lit());

		// While settings open, the menu ignores keys.
		s.EnableSettings();
		Key(KeyCode.DownArrow);
		Assert.Equal(new[] { false, false, true }, lit());
		Engine.Run(1f);
		Assert.True(s.panelToEnable.activeSelf);
		s.CloseSettings();
		Engine.Run(1f);
		Assert.True(s.mainMenu.enabled);
		// Back in the menu, the selection resumes from the third button and Left skips the
		// inactive one to reach the first.
		Key(KeyCode.LeftArrow);
		Assert.Equal(new[] { true, false, false }, lit());
	}
}
