/*
 * Checks sound and analytics through the music singleton, the effect player, the recorded
 * analytics events and the movie player. Scene loads pick and fade each track, a duplicate music
 * object removes itself, level start, fail and finish and paid purchases become events, and intro
 * videos play in turn before the menu loads. Events is the list of recorded analytics calls that
 * most tests compare against.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Music and sound effects, analytics, the Umeng sample and the intro videos.</summary>
public class MusicAnalyticsTests : GameTest
{
	static AudioSource Music { get { return MusicController.GetInstance().GetComponent<AudioSource>(); } }
	static List<string> Events { get { return Umeng.Analytics.Events; } }

	static void Load(string scene)
	{
		// The requested scene is in place after one frame.
		LoadingManager.GetInstance().LoadScene(scene, false);
		Engine.Frame();
	}

	[Fact]
	public void MusicPlaysEachScenesTrackWithFadeInAndOut()
	{
		Load("MainMenu");
		AudioSource a = Music;
		Assert.Equal("[TRACK]-Menus", a.clip.name);
		Assert.True(a.isPlaying);
		// The menu track starts silent and fades up: about 0.3 after half a second, 0.6 after 1.1
		// seconds.
		Assert.Equal(0f, a.volume);
		Engine.Run(0.5f);
		Assert.InRange(a.volume, 0.25f, 0.35f);
		Engine.Run(0.6f);
		Assert.Equal(0.6f, a.volume);
		int plays = a.PlayCount;
		Load("Map");
		// The map shares the menu track, so it isn't restarted.
		Assert.Equal(plays, a.PlayCount);
		Load("Level-2-3");
		Assert.Equal("[TRACK]-Monde2", a.clip.name);
		Load("Level-4-4 (Boss)");
		Assert.Equal("[TRACK]-Boss", a.clip.name);
		Engine.Run(1.1f);
		// Leaving for the gallery fades the music out over about a second, after which it stops
		// and its clip is cleared.
		Load("Gallery");
		Assert.True(a.isPlaying);
		Engine.Run(1.1f);
		Assert.False(a.isPlaying);
		Assert.Null(a.clip);
	}

	[Fact]
	public void ASecondMusicObjectFromALoadedSceneRemovesItself()
	{
		MusicController first = MusicController.GetInstance();
		// Every loaded scene adds its own music object, which has to remove itself so the first
		// controller stays the only one.
		Engine.SceneBuilder = s =>
		{
			GameObject track = Boot.Inactive("Music");
			track.transform.parent = new GameObject("[MUSIC]").transform;
			track.AddComponent<AudioSource>();
			track.AddComponent<MusicController>();
			track.SetActive(true);
		};
		Load("MainMenu");
		Engine.Frame();
		Assert.Same(first, MusicController.GetInstance());
		Assert.Single(Object.FindObjectsOfType<MusicController>());
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void LevelStartFailAndFinishAreReportedAndTheEndStopsTheMusic()
	{
		// World 0, level 1 is the scene Level-1-2.
		Level l = Level.Load(0, 1);
		Assert.Equal("[TRACK]-Monde1", Music.clip.name);
		l.Go();
		// Three hits 0.6 seconds apart fail the level; four seconds later it has restarted, and
		// the game-over camera message then finishes it.
		for (int i = 0; i < 3; i++) { l.Hit(); Engine.Run(0.6f); }
		Engine.Run(4f);
		l.player.SendMessage("ActivateGameOverCamera", AchievementType.NONE);
		Engine.Run(1.1f);
		Assert.False(Music.isPlaying);
		Assert.Equal(new[] { "StartLevel Level-1-2", "FailLevel Level-1-2", "StartLevel Level-1-2", "FinishLevel Level-1-2" },
			Events.Where(e => e.Contains("Level ")));
		// The win sound's clip id isn't among the controller's clips, which is logged.
		Assert.Contains("[ERR]can't find clip for id : END_LEVEL_WIN", Debug.Messages);
	}

	[Fact]
	public void ARetryStopsTheMusic()
	{
		Level l = Level.Load(0, 0);
		l.Go();
		// A retry reloads the same level and stops the music within 1.1 seconds.
		l.hud.OnRetryPressed();
		Engine.Run(1.1f);
		Assert.False(Music.isPlaying);
		Assert.Equal("Level-1-1", Application.loadedLevelName);
	}

	[Fact]
	public void EffectsPlayOneShotAmongTheClipsOfTheirId()
	{
		GameObject g = Boot.Inactive("[SFX]");
		FxController fx = g.AddComponent<FxController>();
		AudioClip[] clips = { new AudioClip(), new AudioClip() };
		fx.clips = new[] { new ClipAudio { id = "COIN", audioClips = clips } };
		g.SetActive(true);
		HashSet<AudioClip> played = new HashSet<AudioClip>();
		// Thirty one-shot plays of COIN pick from its two clips, and both show up.
		for (int i = 0; i < 30; i++) { fx.PlayOneShotSound("COIN"); played.Add(fx.audioSource.LastOneShot); }
		Assert.Equal(30, fx.audioSource.OneShotCount);
		Assert.Equal(2, played.Count);
		// An unknown id plays nothing and logs an error.
		fx.PlaySound("NOPE", true);
		Assert.Contains("[ERR]can't find clip for id : NOPE", Debug.Messages);
	}

	[Fact]
	public void SessionResumesAtStartPausesAndResumesInTurnAndEndsOnQuit()
	{
		GameObject umeng = GameObject.Find("[UMENG]");
		// The first resume comes before any load; pause and resume then alternate, and quitting
		// ends the session.
		umeng.SendMessage("OnApplicationPause", false);
		Load("MainMenu");
		umeng.SendMessage("OnApplicationPause", true);
		umeng.SendMessage("OnApplicationPause", false);
		umeng.SendMessage("OnApplicationQuit");
		Assert.Equal(new[] { "onResume", "onPause", "onResume", "onKillProcess" }, Events.Select(e => e.Split(' ')[0]));
	}

	[Fact]
	public void APaidPurchaseReportsPay()
	{
		GameObject g = Boot.Inactive("Shop");
		BuyCoinsManager shop = g.AddComponent<BuyCoinsManager>();
		shop.waitingForBuyingToBeComplete = new GameObject("Wait");
		shop.quantities = Enumerable.Range(0, 8).Select(i => new GameObject("Q" + i).AddComponent<UILabel>()).ToArray();
		shop.chokoAmountToRefresh = new UILabel[0];
		g.SetActive(true);
		// Unpaid, nothing is reported; paid, pack 2 reports index 2 and 400.
		shop.OnBuyPack2();
		Assert.DoesNotContain(Events, e => e.StartsWith("Pay"));
		PluginManager.AnswerPaid = true;
		shop.OnBuyPack2();
		Assert.Equal("Pay 2 移动 400", Events.Last());
	}

	[Fact]
	public void TheSampleStartsTheSdkAndReportsItsButtons()
	{
		try
		{
			// The sample's first event is skipped; the rest are its start-up calls and the two
			// clicked buttons.
			new GameObject("Sample").AddComponent<Example>();
			GUI.Click("StartLevel");
			Engine.Frame();
			GUI.Click("FinishLevel");
			Engine.Frame();
			Engine.Frame();
			Assert.Equal(new[] { "StartWithAppKeyAndChannelId app key App Store", "SetLogEnabled True",
				"StartLevel your level name", "FinishLevel your level name" }, Events.Skip(1));
		}
		finally { Umeng.Analytics.AppKey = Umeng.Analytics.ChannelId = ""; }
	}

	[Fact]
	public void IntroVideosPlayInOrderThenTheSceneLoads()
	{
		GameObject g = Boot.Inactive("Intro");
		VideoVisualizer v = g.AddComponent<VideoVisualizer>();
		v.standAloneComponent = true;
		v.videoNamesToPlay = new[] { "intro.mp4", "logo.mp4" };
		v.sceneToLoad = "MainMenu";
		g.SetActive(true);
		// Each frame advances one step: intro.mp4 on the first, nothing loaded on the second,
		// logo.mp4 and the MainMenu load on the third, which also starts the menu track.
		Engine.Frame();
		Assert.Equal(new[] { "intro.mp4" }, Handheld.PlayedMovies);
		Engine.Frame();
		Assert.Equal("", Application.loadedLevelName);
		Engine.Frame();
		Assert.Equal(new[] { "intro.mp4", "logo.mp4" }, Handheld.PlayedMovies);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("[TRACK]-Menus", Music.clip.name);
	}
}
