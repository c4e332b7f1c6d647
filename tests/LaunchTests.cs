/*
 * Boots the game through GameTest on a new save folder and checks that settings, language, level
 * results, unlocks, power-up upgrades, coins and tutorials written through PlayerDataManager come
 * back after Restart reopens the same folder. The first test also shows that the main menu shows
 * the saved totals. The tests change the profile, call Restart, then read the profile again, so
 * the assertions after Restart check what was saved rather than what was only held in memory.
 */
using UnityEngine;
using Xunit;

/// <summary>The launch, and the profile rules of PlayerDataManager it rests on.</summary>
public class LaunchTests : GameTest
{
	/// <summary>
	/// Builds a level result for SetCurrentLevelComplete; with no secrets given, knownSecrets is an
	/// empty array, not null.
	/// </summary>
	static EndLevelData End(int coins, float time, params string[] secrets)
	{
		return new EndLevelData { nbCoins = coins, achievedTime = time, knownSecrets = secrets };
	}

	[Fact]
	public void LaunchLoadsStaticDataSavedOptionsProgressAndMenuTotals()
	{
		Assert.Equal(new[] { 4, 5, 38, 4, 8 }, new[] { Data.staticWorlds.Length, Data.staticWorlds[3].levels.Length,
			Data.achievementData.Length, Data.powerUpStaticData.Length, Data.coinData.Length });
		Profile.saveSound(false);
		Profile.saveLanguage(Profile.GetLanguage("french"));
		Profile.saveControlStyle((int)ControlsDispositionStyle.GOOFY);
		Data.SetCurrentLevel(0, 0);
		Profile.SetCurrentLevelComplete(End(100, 50));
		Restart();
		HudMainMenuManager menu = null;
		// The menu scene is built through Boot and its manager kept in menu, so the labels can be
		// read once Engine.Frame has run the load.
		Engine.SceneBuilder = s => menu = Boot.BuildMainMenu();
		LoadingManager.GetInstance().LoadScene("MainMenu", false);
		Engine.Frame();
		// The 100 coins come from the level completed with End(100, 50) before the restart.
		Assert.Equal("X100", menu.coinLabel.text);
		Assert.Equal("X2", menu.badgeLabel.text);
		Assert.False(Profile.IsSoundOn());
		// The sound setting saved as off comes back as a listener volume of 0.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(ControlsDispositionStyle.GOOFY, Profile.GetControlStyle());
		Assert.Equal("french", Profile.getSavedLanguage());
		Assert.Equal("L'île aux pirates", Data.getLocalizationManager().GetText("[WORLD_1]"));
		Assert.True(Profile.GetPlayerLevelStatus(0, 0).completedOnce);
	}

	[Fact]
	public void FirstLaunchTakesTheSystemLanguageWhenTheGameHasItFrenchOtherwise()
	{
		// The finally block puts the system language back to English, because engine state is
		// static and is shared with the tests that follow.
		try
		{
			Application.systemLanguage = SystemLanguage.English;
			Restart();
			Assert.Equal("english", Profile.getSavedLanguage());
			Assert.Equal("Pirate Island", Data.getLocalizationManager().GetText("[WORLD_1]"));
			Application.systemLanguage = SystemLanguage.German;
			Restart();
			// German is not one of the game's languages, so the language falls back to french.
			Assert.Equal("french", Data.getLocalizationManager().currentLanguage);
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	[Fact]
	public void LevelFlagsBoughtAccessSecretsAndBadgesSurviveAReload()
	{
		Data.SetCurrentLevel(0, 1);
		// The return value counts newly earned badges: 2 here on a first run too slow for the time
		// badge, then 1 on the replay.
		Assert.Equal(2, Profile.SetCurrentLevelComplete(End(100, 999, "0-1-0", "0-1-2")));
		// A replay within the level's time (70) that finds a known secret again adds the time badge
		// only.
		Assert.Equal(1, Profile.SetCurrentLevelComplete(End(3, 70, "0-1-2")));
		Profile.UnlockLevel(0, 3);
		Profile.UnlockWorld(Data.staticWorlds[2]);
		Restart();
		PlayerMapLevelStatus s = Profile.GetPlayerLevelStatus(0, 1);
		Assert.True(s.completedOnce);
		Assert.Equal(new[] { true, false, true, true, false }, s.badges);
		Assert.True(Profile.IsSecretKnown("0-1-2", 0, 1));
		Assert.False(Profile.IsSecretKnown("0-1-1", 0, 1));
		Assert.True(Profile.GetPlayerLevelStatus(0, 3).boughtAccess);
		// Level 3 is available only because UnlockLevel bought access to it; level 4 stays locked.
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetLevelStatus(0, 3));
		Assert.Equal(MapNodeStatusType.LOCKED, Profile.GetLevelStatus(0, 4));
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetPlayerWorldStatus(2).status);
		Assert.Equal(MapNodeStatusType.LOCKED, Profile.GetPlayerWorldStatus(1).status);
		// The 3 badges are the 2 from the first run plus 1 from the replay, and the 103 coins are
		// 100 plus 3.
		Assert.Equal(3, Profile.globalData.nbBadges);
		Assert.Equal(103, Profile.globalData.nbCoins);
		Assert.Equal(3, Profile.GetPlayerAchievementAmount((int)AchievementType.BADGES_WORLD_1));
	}

	[Fact]
	public void TryToUnlockTakesBadgesNotCoinsAndSaves()
	{
		WorldData w = Data.staticWorlds[1];
		Profile.BuyCoins(1000);
		Profile.globalData.nbBadges = w.badgeAmount - 1;
		// Being one badge short fails even with 1000 bought coins; a second unlock of the same
		// world also returns false.
		Assert.False(Profile.TryToUnlock(w));
		Profile.globalData.nbBadges = w.badgeAmount;
		Assert.True(Profile.TryToUnlock(w));
		Assert.False(Profile.TryToUnlock(w));
		Restart();
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetPlayerWorldStatus(1).status);
	}

	[Fact]
	public void UpgradesAndCoinChangesSave()
	{
		Profile.BuyCoins(2000);
		Profile.UpgradePowerUp(2);
		Profile.UpgradePowerUp(2);
		Profile.UpgradePowerUp(2); // at its last level
		Profile.UpgradePowerUp(0);
		Profile.UpgradePowerUp(0); // 600 > 200 coins left
		// Index 9 is past the four power-ups; this call only has to not throw, which Dispose
		// checks.
		Profile.UpgradePowerUp(9);
		Profile.UpdateCoinsValue(50);
		Restart();
		// Power-up 2 stays at 2 after three upgrades, since the third comes at its last level.
		Assert.Equal(2, Profile.GetPlayerPowerUpLevel(2));
		Assert.Equal(1, Profile.GetPlayerPowerUpLevel(0));
		// The 150 is the 200 coins left after the paid upgrades, less 50 from
		// UpdateCoinsValue(50).
		Assert.Equal(150, Profile.globalData.nbCoins);
	}

	[Fact]
	public void KnownTutorialsSaveAndUnlockHit()
	{
		Assert.False(Profile.IsTutoKnown(4));
		Profile.SetNewTutoKnown(4);
		Restart();
		Assert.True(Profile.IsTutoKnown(4));
		// Knowing tutorial 4 is enough for IsHitUnlocked but not for IsDashUnlocked.
		Assert.True(Profile.IsHitUnlocked());
		Assert.False(Profile.IsDashUnlocked());
	}
}
