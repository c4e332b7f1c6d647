/*
 * Drives a level built by Level from the pre-level to the results: buying power-ups, the countdown
 * and chrono, retry, controls and pause, damage with checkpoint respawn, the level end and its
 * badges, a boss ending, tutorial triggers and achievement pop-ups. Helpers add what Level.Build
 * leaves out, a complete screen, shop entries and tutorial triggers, to the loaded scene before
 * the event that needs them. Time advances through Engine.Frame and Engine.Run, so each asserted
 * value is tied to the seconds run before it. Assertions after Restart() read what the profile
 * kept.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using O = ObjectTests;

/// <summary>The level's pre-level, HUD, damage, checkpoints, end, tutorials and achievements.</summary>
public class LevelTests : GameTest
{
	static TutorialData T(int id) { return Data.GetTutorialData(id); }
	static int Ach(AchievementType t) { return Profile.GetPlayerAchievementAmount((int)t); }

	/// <summary>The level-complete screen as the scene holds it, on the HUD's inactive screen object.</summary>
	static LevelCompleteManager Screen(Level l, params TutorialData[] tutos)
	{
		// The manager sits on the HUD's inactive screen object, so the level-end test finds it
		// still inactive 1.5 seconds after the end and active by 5.5.
		LevelCompleteManager m = l.hud.levelCompleteScreen.AddComponent<LevelCompleteManager>();
		Func<LevelCompleteManager.UIBadge> badge = () => new LevelCompleteManager.UIBadge {
			label = Make<UILabel>(), icon = Make<UISprite>(), fillSprite = Make<UISprite>(), leftBorder = Make<UISprite>(),
			rightBorder = Make<UISprite>(), blackSprite = Make<UISprite>(), iconTweenScale = Tween<TweenScale>() };
		m.chokoBadge = badge(); m.secretsBadge = badge(); m.hurtBadge = badge(); m.ephiBadge = badge(); m.hardcoreBadge = badge();
		m.audioSource = l.hud.levelCompleteScreen.AddComponent<AudioSource>();
		m.clipToPlayOnBadgeEarned = new AudioClip();
		m.wonArtworkObject = new GameObject("Artwork");
		m.wonArtworkLabel = Make<UILabel>();
		m.wonArtworkSound = Make<UIPlaySound>();
		m.levelCompleteLabel = Make<UILabel>();
		m.sfxController = l.fx;
		m.tutoDisplayManager = l.tuto;
		// These become the screen's tutorials; given T(6) and T(7), the level-end test expects
		// T(6) shown and only tutorial 6 marked known.
		m.associatedTutos = tutos;
		return m;
	}

	static PowerUpPreLevelGUI Shop(Level l, int id)
	{
		GameObject g = Boot.Inactive("PowerUp" + id);
		PowerUpPreLevelGUI p = g.AddComponent<PowerUpPreLevelGUI>();
		p.data = Data.GetPowerUpStaticData(id);
		p.amountLabel = Make<UILabel>(); p.priceLabel = Make<UILabel>(); p.nameLabel = Make<UILabel>();
		p.icon = Make<UISprite>(); p.midSprite = Make<UISprite>();
		p.mCollider = g.AddComponent<BoxCollider>();
		p.preLevelManager = l.pre;
		p.hud = l.hud;
		// Only ids 0 and 1 have an identifier here; the entry is activated and a frame stepped so
		// its labels are already filled on return.
		p.locIdentifier = new[] { "[POWERUP_TIME]", "[POWERUP_LIFE]" }[id];
		g.SetActive(true);
		Engine.Frame();
		return p;
	}

	static void Reach(Checkpoint cp, Level l) { Enter(cp, l.player); Engine.Frame(); }

	static void Die(Level l)
	{
		// Three hits 0.6 seconds apart take the starting three hearts to zero, after which the
		// player is found dead.
		for (int i = 0; i < 3; i++) { l.Hit(); Engine.Run(0.6f); }
	}

	[Fact]
	public void PreLevelOpensWithCoinsAndUnlocksItsTutorialsOnce()
	{
		Profile.globalData.nbCoins = 120;
		// wire sets the tutorials before the scene wakes, so the pre-level shows T(2) at once.
		Level l = Level.Load(0, 0, x => x.hud.associatedTutos = new[] { T(2), T(3) });
		Assert.True(l.hud.panelPreGame.activeSelf && l.hud.preLevelDisplayed);
		Assert.Equal("x120", l.hud.coinCounter[0].text);
		Assert.Same(T(2), l.tuto.Current);
		Assert.True(l.tuto.panel.activeSelf);
		Assert.False(Profile.IsTutoKnown(3)); // EPHI: only once the level was completed
		Engine.Run(1f);
		Assert.Equal(0f, l.player.rigidbody2D.velocity.x);
		Restart();
		// Reloaded with only T(2), which the first load already showed, nothing is displayed.
		l = Level.Load(0, 0, x => x.hud.associatedTutos = new[] { T(2) });
		Assert.Null(l.tuto.Current);
	}

	[Fact]
	public void BuyPaysOnceGreysAndCountsButNotWithoutCoins()
	{
		// With 40 coins, time costs 30 and leaves 10; the second Buy changes nothing, and buying
		// life with 10 left keeps both the coins and its icon alpha unchanged.
		Profile.globalData.nbCoins = 40;
		Level l = Level.Load(0, 0);
		PowerUpPreLevelGUI time = Shop(l, 0), life = Shop(l, 1);
		Assert.Equal("x30", time.priceLabel.text);
		Assert.Equal("Time", time.nameLabel.text);
		time.Buy();
		time.Buy();
		Assert.Equal(10, Profile.globalData.nbCoins);
		Assert.Equal("x10", l.hud.coinCounter[0].text);
		// A bought entry greys to alpha 0.2 and disables its collider.
		Assert.Equal(0.2f, time.icon.alpha);
		Assert.False(time.mCollider.enabled);
		life.Buy();
		Assert.Equal(10, Profile.globalData.nbCoins);
		Assert.Equal(1f, life.icon.alpha);
		Restart();
		Assert.Equal(1, Ach(AchievementType.BONUS_BUY_TIME));
		Assert.Equal(0, Ach(AchievementType.BONUS_BUY_LIFE));
	}

	[Fact]
	public void GoCountsDownThenRunsWithTheTimeBonus()
	{
		Profile.globalData.nbCoins = 30;
		Level l = Level.Load(0, 0);
		Shop(l, 0).Buy();
		l.pre.OnGoButtonPressed();
		// Timeline after the press: "3" at 1.5 seconds, "2" at 2.5, the last label at 4.5 with the
		// player still stopped, speed 8 at 5.5.
		Engine.Run(1.5f);
		Assert.Equal("3", l.hud.countdownLabel.text);
		Engine.Run(1f);
		Assert.Equal("2", l.hud.countdownLabel.text);
		Engine.Run(2f);
		Assert.Equal("出发!", l.hud.countdownLabel.text);
		Assert.Equal(0f, l.player.rigidbody2D.velocity.x);
		Engine.Run(1f);
		Assert.Equal(8f, l.player.rigidbody2D.velocity.x);
		Assert.False(l.hud.panelPreGame.activeSelf);
		Assert.Equal("--:--", l.hud.chrono.text);
		Engine.Run(5f);
		Assert.Equal("00:02", l.hud.chrono.text);
		Assert.Contains(Umeng.Analytics.Events, e => e.Contains("StartLevel") && e.Contains("Level-1-1"));
		// Stopping through ActivateGameOverCamera zeroes the speed; OnLevelComplete then returns a
		// value between 2.3 and 2.7.
		l.player.SendMessage("ActivateGameOverCamera", AchievementType.NONE);
		Assert.Equal(0f, l.player.rigidbody2D.velocity.x);
		Assert.InRange(l.hud.OnLevelComplete(), 2.3f, 2.7f);
	}

	[Fact]
	public void RetryReloadsTheLevelAndSkipsThePreLevel()
	{
		Level l = Level.Load(0, 0);
		l.Go();
		// The SceneBuilder set by Load still captures l, which is why l is read after the retry
		// reloads the scene.
		l.hud.OnRetryPressed();
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("Level-1-1", Application.loadedLevelName);
		Assert.False(Data.marcusIsReloading);
		Engine.Run(1.2f);
		Assert.False(l.hud.preLevelDisplayed || l.hud.panelPreGame.activeSelf);
		// 1.2 seconds after the reload the run is already under way with no pre-level shown.
		Assert.Equal(8f, l.player.rigidbody2D.velocity.x);
		Assert.Equal("00:01", l.hud.chrono.text);
	}

	[Fact]
	public void HudKeysPauseFadeGoofyAndMap()
	{
		// Goofy style, set before the load, swaps the jump and hit buttons' left anchors once Go
		// is pressed.
		Profile.loadControlStyle((int)ControlsDispositionStyle.GOOFY);
		Level l = Level.Load(0, 0);
		UIRect.AnchorPoint jumpLeft = l.hud.jumpButton.leftAnchor, hitLeft = l.hud.hitButton.leftAnchor;
		l.Go();
		Assert.Same(hitLeft, l.hud.jumpButton.leftAnchor);
		Assert.Same(jumpLeft, l.hud.hitButton.leftAnchor);
		// The hit button stays disabled until hit is unlocked; three of the five hearts show.
		Assert.False(l.hud.hitButton.enabled);
		Assert.Equal(3, l.hud.healthSprites.Count(h => h.enabled));
		Engine.Run(6.5f);
		Assert.Equal("00:07", l.hud.chrono.text);
		// The jump button fades: between 0.5 and 0.7 here, down to 0.3 later on.
		Assert.InRange(l.hud.jumpButton.alpha, 0.5f, 0.7f);
		Input.Press(KeyCode.UpArrow);
		Engine.Frame();
		Engine.Frame();
		Engine.Frame();
		Assert.True(l.player.rigidbody2D.velocity.y > 0);
		Input.Release(KeyCode.UpArrow);
		// Unlocking hit on marcus directly lets Down arrow set Hits while held and clear it on
		// release.
		l.marcus.isHitUnlocked = true;
		Input.Press(KeyCode.DownArrow);
		Engine.Frame();
		Assert.True(l.player.Hits);
		Input.Release(KeyCode.DownArrow);
		Engine.Frame();
		Assert.False(l.player.Hits);
		JoyStickMenu menu = GameObject.Find("[INVENTORY]").GetComponent<JoyStickMenu>();
		bool menuOn = menu.enabled;
		l.hud.OnPauseButtonPressed();
		Assert.True(l.hud.pausePanel.activeSelf && l.hud.Paused);
		Assert.False(l.hud.objectsToHideOnPause[0].activeSelf);
		// With timeScale at 0, three seconds of Engine.Run leave the chrono text unchanged.
		Assert.Equal(0f, Time.timeScale);
		Assert.NotEqual(menuOn, menu.enabled);
		string frozen = l.hud.chrono.text;
		Engine.Run(3f);
		Assert.Equal(frozen, l.hud.chrono.text);
		l.hud.OnPauseButtonPressed();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(l.hud.pausePanel.activeSelf);
		Engine.Run(8f);
		Assert.Equal(0.3f, l.hud.jumpButton.alpha);
		// Cleared so the Map scene loaded next is not built by Level.Build.
		Engine.SceneBuilder = null;
		l.hud.OnMainMenuPressed();
		Engine.Frame();
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void HitsTakeHeartsThenDeathRespawnsAtTheCheckpointReached()
	{
		Level l = Level.Load(0, 0, x => { });
		SecretTrigger secret = O.Secret("0-0-1");
		// The secret becomes one of cp2's objects to reset; the final assertion expects no secret
		// saved at the finish even though it was entered after cp2.
		l.cp2.objectsToReset = new[] { secret.gameObject };
		l.Go();
		l.Hit();
		// One hit: health 3 to 2, heart index 2 shows the empty sprite, and both HurtTimes and the
		// HURT achievement reach 1.
		Assert.Equal(2, l.player.healthManager.CurrentHealth);
		Assert.Equal("[TEX]-[GUI]-HearthEmpty", l.hud.healthSprites[2].spriteName);
		Assert.Equal(1, l.hud.HurtTimes);
		Assert.Equal(1, Ach(AchievementType.HURT));
		// Moved onto cp2 before entering it; after death the player reappears at cp2's x of 20.
		l.player.transform.position = l.cp2.transform.position;
		Reach(l.cp2, l);
		Enter(secret, l.player);
		Engine.Run(2f);
		Die(l);
		Assert.True(l.player.deathManager.isDead);
		Assert.Equal("", l.hud.chrono.text);
		Assert.Contains(Umeng.Analytics.Events, e => e.Contains("FailLevel Level-1-1"));
		Engine.Run(2.5f);
		Assert.False(l.player.deathManager.isDead);
		Assert.Equal(20f, l.player.transform.position.x);
		Assert.Equal(3, l.hud.healthSprites.Count(h => h.enabled && h.spriteName.EndsWith("Full")));
		Assert.Equal(8f, l.player.rigidbody2D.velocity.x);
		Assert.Equal("00:05", l.hud.chrono.text.Substring(0, 5)); // banked time kept
		Finish(l);
		Assert.Empty(Profile.GetPlayerLevelStatus(0, 0).secretsKnown);
	}

	[Fact]
	public void StartCheckpointRestartsTheChronoAndHardcoreKeepsOnlyIt()
	{
		// Four badges are set before the load; with them the same die-after-cp2 sequence respawns
		// at x 0 instead of cp2's 20, and the chrono starts again.
		for (int i = 0; i < 4; i++) Profile.GetPlayerLevelStatus(0, 0).badges[i] = true;
		Level l = Level.Load(0, 0);
		l.Go();
		Engine.Run(3f);
		l.player.transform.position = l.cp2.transform.position;
		Reach(l.cp2, l);
		Die(l);
		Engine.Run(3f);
		Assert.Equal(0f, l.player.transform.position.x, 0);
		Assert.Equal("00:01", l.hud.chrono.text);
	}

	/// <summary>Builds the complete screen, enters the level end and waits for the screen.</summary>
	static LevelCompleteManager Finish(Level l, params TutorialData[] tutos)
	{
		LevelCompleteManager m = Screen(l, tutos);
		Enter(O.Put<EndOfLevel>(30), l.player);
		// Six seconds covers the 5.5 after which the level-end test sees the screen active.
		Engine.Run(6f);
		return m;
	}

	[Fact]
	public void LevelEndStopsSavesAndOpensTheResults()
	{
		Profile.globalData.nbCoins = 5;
		Level l = Level.Load(0, 0);
		l.Go();
		// Two pickups with null show x2 in-game; with 5 coins held before, 7 are saved at the end.
		l.coins.PicksUp(null);
		l.coins.PicksUp(null);
		Assert.Equal("x2", l.hud.coinCounter[1].text);
		Enter(O.Secret("0-0-1"), l.player);
		Engine.Run(2f);
		LevelCompleteManager m = Screen(l, T(6), T(7));
		Enter(O.Put<EndOfLevel>(30), l.player);
		Assert.Equal(0f, l.player.rigidbody2D.velocity.x);
		Engine.Run(1.5f);
		Assert.False(m.gameObject.activeSelf);
		Engine.Run(4f);
		Assert.True(m.gameObject.activeSelf);
		Assert.Equal(7, Profile.globalData.nbCoins);
		// With no hit taken, only badge index 2 is set; the hurt badge shows its earned icon and
		// full fill while the choko badge stays grey.
		Assert.Equal(new[] { false, false, true, false, false }, Profile.GetPlayerLevelStatus(0, 0).badges);
		Assert.Equal(new[] { "0-0-1" }, Profile.GetPlayerLevelStatus(0, 0).secretsKnown);
		Assert.Equal(1, m.audioSource.OneShotCount);
		Assert.Equal("[TEX]-[GUI]-Badge-Marcus", m.hurtBadge.icon.spriteName);
		Assert.Equal("[TEX]-[GUI]-Badge-Gratrok-grey", m.chokoBadge.icon.spriteName);
		Assert.StartsWith("1 /3", m.secretsBadge.label.text);
		Assert.Equal(1f, m.hurtBadge.fillSprite.fillAmount);
		Assert.Same(T(6), l.tuto.Current);
		Assert.True(Profile.IsTutoKnown(6));
		Assert.False(Profile.IsTutoKnown(7));
		Assert.Contains(Umeng.Analytics.Events, e => e.Contains("FinishLevel Level-1-1"));
		Engine.SceneBuilder = null;
		// ClickOnNewArtwork follows GoToMap, yet Map is loaded and the main menu is not set to
		// artworks.
		m.GoToMap();
		m.ClickOnNewArtwork();
		Engine.Frame();
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.False(Data.IsMainmenuSetToArtworks());
		Restart();
		Assert.Equal(1, Ach(AchievementType.BADGES_WORLD_1));
		Assert.True(Profile.GetPlayerLevelStatus(0, 0).completedOnce);
	}

	[Fact]
	public void BadgeRulesAndTheArtworkButton()
	{
		Level l = Level.Load(0, 0);
		LevelCompleteManager m = Screen(l, T(7));
		m.gameObject.SetActive(true);
		Func<int, float, string[], EndLevelData> run = (c, t, s) => new EndLevelData { nbCoins = c, achievedTime = t, knownSecrets = s };
		// 100 coins in 10 seconds with three secrets sets badges 0 to 2 and shows the artwork
		// object.
		m.SendMessage("LoadEndOfLeveData", run(100, 10, new[] { "a", "b", "c" }));
		Assert.Equal(new[] { true, true, true, false, false }, Profile.GetPlayerLevelStatus(0, 0).badges);
		Assert.True(m.wonArtworkObject.activeSelf);
		// A 60.9-second run with nothing else earns badge 3 but not 4; 90 seconds then earns badge
		// 4 with one more sound, and a repeat plays none.
		m.SendMessage("LoadEndOfLeveData", run(0, 60.9f, new string[0]));
		Assert.True(Profile.GetPlayerLevelStatus(0, 0).badges[3]);
		Assert.False(Profile.GetPlayerLevelStatus(0, 0).badges[4]);
		Engine.Run(3.5f);
		Assert.Same(T(7), l.tuto.Current);
		int sounds = m.audioSource.OneShotCount;
		m.SendMessage("LoadEndOfLeveData", run(0, 90, new string[0]));
		Assert.True(Profile.GetPlayerLevelStatus(0, 0).badges[4]);
		Assert.Equal(sounds + 1, m.audioSource.OneShotCount);
		Assert.Equal("[TEX]-[GUI]-Badge-Vipkrad", m.hardcoreBadge.icon.spriteName);
		m.SendMessage("LoadEndOfLeveData", run(0, 90, new string[0]));
		Assert.Equal(sounds + 1, m.audioSource.OneShotCount);
		Engine.SceneBuilder = null;
		// With the artwork click first, RetryLevel ends on MainMenu set to artworks.
		m.ClickOnNewArtwork();
		m.RetryLevel();
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Data.IsMainmenuSetToArtworks());
	}

	[Fact]
	public void BossEndPlaysItsEndingThenCompletes()
	{
		Level l = Level.Load(0, 3);
		l.Go();
		EndOfLevel end = O.Put<EndOfLevel>(30);
		end.isBoss = true;
		GameObject princess = new GameObject("Princess");
		end.princessAnimator = Make<Animator>();
		end.princessAnimator.transform.parent = princess.transform;
		end.princessFX = Make<Animator>();
		end.puzzlePiece = Make<SpriteRenderer>();
		end.puzzlePiece.transform.parent = princess.transform;
		end.puzzlePiece.color = new Color(1, 1, 1, 0);
		end.audioToPlay = Make<AudioSource>();
		end.audioToPlay.clip = new AudioClip();
		LevelCompleteManager m = Screen(l);
		// Boss timeline after entry: cleared and stopped at once, FX trigger by 1.1 seconds,
		// Vipkrad trigger, unparented puzzle piece and playing audio by 2.3, puzzle opaque by 3.3,
		// KILL_BOSS counted by 4.5, princess near y 50 and screen shown by 7.5.
		Enter(end, l.player);
		Assert.True(l.player.LevelCleared);
		Assert.Equal(0f, l.player.rigidbody2D.velocity.x);
		Engine.Run(1.1f);
		Assert.Contains("PlayFX", end.princessFX.Triggers);
		Engine.Run(1.2f);
		Assert.Contains("Vipkrad", end.princessAnimator.Triggers);
		Assert.Null(end.puzzlePiece.transform.parent);
		Assert.True(end.audioToPlay.isPlaying);
		Engine.Run(1f);
		Assert.Equal(1f, end.puzzlePiece.color.a);
		Assert.Equal(0, Ach(AchievementType.KILL_BOSS));
		Engine.Run(1.2f);
		Assert.Equal(1, Ach(AchievementType.KILL_BOSS));
		Engine.Run(3f);
		Assert.Equal(50f, princess.transform.position.y, 1);
		Assert.True(m.gameObject.activeSelf);
		Assert.True(Profile.GetPlayerLevelStatus(0, 3).completedOnce);
	}

	[Fact]
	public void TutoTriggersShowOnceAndUnlockHitAndDashOnTheHero()
	{
		Level l = Level.Load(0, 0);
		l.Go();
		TutoTrigger hit = Trigger(l, 4, true), dash = Trigger(l, 5, false);
		Enter(hit, l.player);
		Assert.Same(T(4), l.tuto.Current);
		// An open tutorial sets timeScale to 0 until Close restores it to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(l.hud.hitButton.enabled && l.marcus.isHitUnlocked);
		l.tuto.Close();
		Assert.Equal(1f, Time.timeScale);
		Exit(hit, l.player);
		// Leaving and entering again shows nothing, as this tutorial was already seen.
		Enter(hit, l.player);
		Assert.Null(l.tuto.Current);
		Input.Press(KeyCode.DownArrow);
		Engine.Frame();
		Assert.True(l.player.Hits);
		Enter(dash, l.player);
		Assert.True(l.marcus.isDashUnlocked);
		Restart();
		Assert.True(Profile.IsHitUnlocked() && Profile.IsDashUnlocked());
	}

	static TutoTrigger Trigger(Level l, int id, bool enableHit)
	{
		GameObject g = Boot.Inactive("Tuto" + id);
		g.AddComponent<BoxCollider2D>();
		TutoTrigger t = g.AddComponent<TutoTrigger>();
		t.data = T(id);
		t.tutoDisplayManager = l.tuto;
		t.enableHit = enableHit;
		g.SetActive(true);
		return t;
	}

	[Fact]
	public void AchievementsPopOneAfterAnotherAndReachTheDiskWithTheSave()
	{
		// Both buys go through with 70 coins and their pop-ups queue: time's shows at once with
		// its sound after 1.5 seconds, then life's pop-up and sound by 3 seconds.
		Profile.globalData.nbCoins = 70;
		Level l = Level.Load(0, 0);
		GameObject g = Boot.Inactive("AchievementPopUp");
		AchievementPopUp pop = g.AddComponent<AchievementPopUp>();
		pop.tweenPos = Tween<TweenPosition>();
		pop.title = Make<UILabel>(); pop.description = Make<UILabel>(); pop.icon = Make<UISprite>();
		pop.playSound = Make<UIPlaySound>();
		pop.playSound.audioClip = new AudioClip();
		AudioSource popAudio = pop.playSound.gameObject.AddComponent<AudioSource>();
		g.SetActive(true);
		Shop(l, 0).Buy();
		Shop(l, 1).Buy();
		Assert.Equal("[TEX]-[GUI]-Ach-BonusBuyTime", pop.icon.spriteName);
		Assert.EndsWith(" I", pop.title.text);
		Engine.Run(1.5f);
		Assert.Equal(1, popAudio.OneShotCount);
		Engine.Run(1.5f);
		Assert.Equal("[TEX]-[GUI]-Ach-BonusBuyLife", pop.icon.spriteName);
		Assert.Equal(2, popAudio.OneShotCount);
		l.Go();
		l.Hit();
		Finish(l);
		Restart();
		Assert.Equal(1, Ach(AchievementType.HURT));
	}
}
