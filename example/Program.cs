/*
 * Creates the persistent boot objects with a chosen save folder, loads the main menu through
 * LoadingManager, runs the engine, then prints what the menu, saved language and music show.
 * Boot.Start must come first, because LoadScene and the prints reach managers through the
 * instances their Awake methods set.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part of the first scene: creates the boot objects the scene holds, then the
/// main menu, as the engine would load them.
/// </summary>
public static class Boot
{
	public static void Start(string saveFolder)
	{
		Engine.Clear();
		Application.persistentDataPath = saveFolder;

		// Component order matters: DataManager loads through the others, so it wakes last.
		GameObject data = Inactive("[DATA]");
		data.AddComponent<PlayerDataManager>();
		data.AddComponent<TutoManager>();
		data.AddComponent<LocalizationManager>();
		data.AddComponent<AchievementManager>();
		data.AddComponent<DataManager>();
		// The object stays inactive until every manager is added, so no Awake runs before
		// DataManager's can reach the others.
		data.SetActive(true);

		new GameObject("[LOADING]").AddComponent<LoadingManager>();

		GameObject music = new GameObject("[MUSIC]");
		// The track is inactive until its AudioSource exists, so MusicController wakes with one to
		// find.
		GameObject track = Inactive("Music");
		track.transform.parent = music.transform;
		track.AddComponent<AudioSource>();
		track.AddComponent<MusicController>();
		track.SetActive(true);

		new GameObject("[UMENG]").AddComponent<UmengManager>();
		Engine.Frame();
	}

	public static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static HudMainMenuManager BuildMainMenu()
	{
		// The menu labels are assigned before activation, so they are in place when the menu
		// wakes.
		GameObject hud = Inactive("HUD-MainMenu");
		HudMainMenuManager menu = hud.AddComponent<HudMainMenuManager>();
		menu.coinLabel = new GameObject("Label-Coins").AddComponent<UILabel>();
		menu.badgeLabel = new GameObject("Label-Badges").AddComponent<UILabel>();
		hud.SetActive(true);
		return menu;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "runner-save");
		Directory.CreateDirectory(saveFolder);
		Boot.Start(saveFolder);

		HudMainMenuManager menu = null;
		// The callback stores the built menu in the captured local, which the prints below read.
		Engine.SceneBuilder = scene => { if (scene == "MainMenu") menu = Boot.BuildMainMenu(); };
		LoadingManager.GetInstance().LoadScene("MainMenu", false);
		Engine.Run(2f);

		AudioSource music = MusicController.GetInstance().GetComponent<AudioSource>();
		Console.WriteLine("Save folder: " + saveFolder);
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Coins: " + menu.coinLabel.text);
		Console.WriteLine("Badges: " + menu.badgeLabel.text);
		Console.WriteLine("Language: " + PlayerDataManager.GetInstance().getSavedLanguage());
		Console.WriteLine("Music: " + (music.clip != null && music.isPlaying ? music.clip.name : "none"));
	}
}
