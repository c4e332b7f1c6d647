/*
 * Tests the Map scene: world buttons and their badge locks, map tutorials, the level-select panel,
 * boss and bonus levels unlocking by badges and completion, going to a level and back, and buying
 * a level in the unlock panel. LoadMap sets Engine.SceneBuilder to run Build for the Map scene and
 * loads it through LoadingManager, so each load refills map, lsm, unlock, tuto and lv with new
 * objects. Build wires MapManager, LevelSelectManager and UnlockMapNodeManager to each other, with
 * five LevelGUI entries and four world buttons whose ButtonMessageParameters carry the world
 * index.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The map's world nodes, tutorials, level panel, Go and unlock panel.</summary>
public class MapTests : GameTest
{
	MapManager map;
	LevelSelectManager lsm;
	UnlockMapNodeManager unlock;
	TutorialDisplayManager tuto;
	LevelGUI[] lv;

	/// <summary>Loads the Map scene, built as the editor holds it, through LoadingManager.</summary>
	void LoadMap()
	{
		// The name check keeps loads of other scenes, such as Level-2-2 or MainMenu, from building
		// a map.
		Engine.SceneBuilder = s => { if (s == "Map") Build(); };
		LoadingManager.GetInstance().LoadScene("Map", false);
		Engine.Frame();
		Engine.Frame();
	}

	static UISprite Btn(string n) { UISprite s = Make<UISprite>(n); s.gameObject.AddComponent<BoxCollider>(); return s; }

	void Build()
	{
		GameObject panel = Boot.Inactive("TutoPanel");
		tuto = Make<TutorialDisplayManager>();
		tuto.panel = panel; tuto.titleLabel = Make<UILabel>(); tuto.textLabel = Make<UILabel>();
		// All start inactive; map and lsm are activated at the end, unlock stays inactive until
		// its panel opens, and Open reads the Levels object.
		GameObject mapGo = Boot.Inactive("Map"), lsmGo = Boot.Inactive("LevelSelect"), unlockGo = Boot.Inactive("Unlock");
		GameObject levels = Boot.Inactive("Levels");
		map = mapGo.AddComponent<MapManager>();
		lsm = lsmGo.AddComponent<LevelSelectManager>();
		unlock = unlockGo.AddComponent<UnlockMapNodeManager>();
		unlock.levelSelectManager = lsm; unlock.priceLabel = Make<UILabel>();
		lsm.mapManager = map; lsm.levelContainer = levels; lsm.unlockContainer = unlockGo; lsm.mapNodeUnlocker = unlock;
		lsm.currentLevelName = Make<UILabel>(); lsm.worldName = Make<UILabel>();
		lsm.goButton = Btn("Go"); lsm.backButton = Btn("Back"); lsm.lockerSprite = Btn("Locker");
		// Disabled at build; when it finishes it calls OnTweenScaleComplete on the LevelSelect
		// object, and after lsm.Back the panel is still open until one second later.
		lsm.panelTweenScale = levels.AddComponent<TweenScale>(); lsm.panelTweenScale.enabled = false;
		lsm.panelTweenScale.eventReceiver = lsmGo; lsm.panelTweenScale.callWhenFinished = "OnTweenScaleComplete";
		lsm.lockerScale = Tween<TweenScale>();
		lsm.mapMenu = mapGo.AddComponent<JoyStickMenu>(); lsm.levelMenu = levels.AddComponent<JoyStickMenu>();
		lv = lsm.levels = new LevelGUI[5];
		for (int i = 0; i < 5; i++)
		{
			LevelGUI l = lv[i] = Make<LevelGUI>("L" + i);
			l.transform.parent = levels.transform;
			l.manager = lsm; l.bgSprite = Make<UITexture>(); l.selector = new GameObject("Sel"); l.locker = Make<UISprite>(); l.label = Make<UILabel>();
			l.tweenScale = Tween<TweenScale>(); l.lockerCollider = Make<BoxCollider>(); l.lockerScaleTween = Tween<TweenScale>();
			l.chokoBadge = Make<UISprite>(); l.secretBadge = Make<UISprite>(); l.hurtBadge = Make<UISprite>(); l.ephiBadge = Make<UISprite>(); l.hardcoreBadge = Make<UISprite>();
		}
		map.levelSelectManager = lsm; map.tutoDisplayManager = tuto;
		map.worldButtons = new GameObject[4]; map.worldLockers = new UISprite[4];
		for (int w = 0; w < 4; w++)
		{
			map.worldButtons[w] = new GameObject("World" + w);
			map.worldButtons[w].AddComponent<ButtonMessageParameters>().intParam = w;
			map.worldLockers[w] = Make<UISprite>("Lock" + w);
		}
		mapGo.SetActive(true); lsmGo.SetActive(true);
	}

	bool Open { get { return lsm.levelContainer.activeSelf; } }
	void Click(int world) { map.OnWorldClicked(map.worldButtons[world]); }
	void Back() { lsm.Back(); Engine.Run(1f); }
	static PlayerMapLevelStatus Level(int w, int l) { return Profile.GetPlayerLevelStatus(w, l); }

	[Fact]
	public void WorldNodesOpenPanelAndLockedWorldsNeedBadges()
	{
		LoadMap();
		// World 0's lock is hidden and world 1's shown. With no badges a click does nothing; with
		// 5 badges the first click unlocks world 1 and shows world 2's lock, the second opens the
		// panel.
		Assert.False(map.worldLockers[0].enabled);
		Assert.True(map.worldLockers[1].enabled);
		Click(1);
		Assert.True(!Open && map.canBeClicked && map.worldLockers[1].enabled);
		Profile.globalData.nbBadges = 5;
		Click(1);
		Assert.True(!Open && !map.worldLockers[1].enabled && map.worldLockers[2].enabled);
		Click(1);
		Assert.True(Open && !map.canBeClicked && map.levelSelected && !lsm.mapMenu.enabled);
		Assert.Equal("The Far West", lsm.worldName.text);
		// While the panel is open a click on world 0 leaves world 1 current.
		Click(0);
		Assert.Equal(1, lsm.GetCurrentWorldData().id);
		Restart();
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetPlayerWorldStatus(1).status);
	}

	[Fact]
	public void MapTutorialsShowOnLoadAndOnWorldChoice()
	{
		LoadMap();
		// The first load shows tutorial 0; world 0 then shows none, and the newly available world
		// 1 shows tutorial 1.
		Assert.Equal(0, tuto.Current.id);
		tuto.Close();
		Assert.Null(tuto.Current);
		Click(0);
		Assert.Null(tuto.Current);
		Back();
		Profile.GetPlayerWorldStatus(1).status = MapNodeStatusType.AVAILABLE;
		Click(1);
		Assert.Equal(1, tuto.Current.id);
		Assert.Equal("A new world", tuto.titleLabel.text);
		// Achievement 37 at 4 makes the next load open tutorial 8.
		Profile.globalData.playerAchievements.First(a => a.id == 37).currentAmount = 4;
		LoadMap();
		Assert.Equal(8, tuto.Current.id);
		tuto.Close();
		Assert.Null(tuto.Current);
	}

	[Fact]
	public void LevelPanelShowsLevelsAndSelection()
	{
		Level(0, 0).badges[0] = true;
		LoadMap();
		Click(0);
		Assert.Equal(new[] { "1-1", "1-2", "1-3", "Boss" }, lv.Take(4).Select(l => l.label.text));
		Assert.Equal("[TEX]-[GUI]-Badge-Gratrok", lv[0].chokoBadge.spriteName);
		Assert.Equal("[TEX]-[GUI]-Badge-Loumi-grey", lv[0].secretBadge.spriteName);
		// Levels 0 and 1 show no locker while 3 and 4 do; the materials mark level 0 available,
		// level 1 and the boss unavailable.
		Assert.Equal(new[] { false, false, true, true }, new[] { 0, 1, 3, 4 }.Select(i => lv[i].locker.enabled));
		Assert.Equal(new[] { "Map-Level-Available", "Map-Level-Unavailable", "Map-Boss-Unavailable" },
			new[] { 0, 1, 3 }.Select(i => lv[i].bgSprite.material.name));

		lv[0].OnPressLevel();
		Assert.Equal("The Beach", lsm.currentLevelName.text);
		Assert.True(lsm.goButton.enabled && lsm.goButton.collider.enabled && lv[0].selector.activeSelf);
		// Pressing the same level twice clears the name and disables Go.
		lv[0].OnPressLevel();
		Assert.Equal("", lsm.currentLevelName.text);
		Assert.False(lsm.goButton.enabled || lsm.goButton.collider.enabled);
		lv[1].OnPressLevel();
		Assert.Equal("Clear the previous level first", lsm.currentLevelName.text);
		Assert.False(lsm.goButton.enabled || lsm.lockerSprite.enabled);
		// A locked level shows the locker with its collider on; selecting it clears entry 1's
		// selector.
		lv[3].OnPressLevel();
		Assert.Equal("Level to unlock", lsm.currentLevelName.text);
		Assert.True(!lsm.goButton.enabled && lsm.lockerSprite.enabled && lsm.lockerSprite.collider.enabled);
		Assert.False(lv[1].selector.activeSelf);

		// Back leaves the panel open and the map clickable at once; one second later the panel is
		// closed and the labels empty.
		lsm.Back();
		Assert.True(Open && map.canBeClicked);
		Engine.Run(1f);
		Assert.True(!Open && !map.levelSelected && lsm.mapMenu.enabled);
		Assert.Equal("", lsm.currentLevelName.text + lsm.worldName.text);
		Assert.False(lv[3].selector.activeSelf);
	}

	[Fact]
	public void BossAndBonusUnlockByThemselvesWithBadges()
	{
		// 8 badges make bonus level 4 available by itself; boss level 3 also needs level 2
		// completed and stays available after Restart.
		Profile.globalData.nbBadges = 8;
		LoadMap();
		Click(0);
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetLevelStatus(0, 4));
		Assert.Equal(MapNodeStatusType.LOCKED, Profile.GetLevelStatus(0, 3));
		Assert.True(!lv[4].locker.enabled && lv[3].locker.enabled);
		Back();
		Level(0, 2).completedOnce = true;
		Click(0);
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetLevelStatus(0, 3));
		lv[3].OnPressLevel();
		Assert.True(lsm.goButton.enabled);
		Restart();
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetLevelStatus(0, 3));
	}

	[Fact]
	public void GoLoadsTheLevelAndTheMapReopensItsWorld()
	{
		Profile.GetPlayerWorldStatus(1).status = MapNodeStatusType.AVAILABLE;
		LoadMap();
		Click(1);
		lv[1].OnPressLevel();
		lsm.GoToLevel();
		// Level (1, 0) is not yet completed, so Go leaves the Map loaded.
		Engine.Run(1f);
		Assert.Equal("Map", Application.loadedLevelName);
		Level(1, 0).completedOnce = true;
		// Two presses: the first clears the earlier selection of entry 1, the second selects it
		// again now that (1, 0) is completed.
		lv[1].OnPressLevel();
		lv[1].OnPressLevel();
		lsm.GoToLevel();
		Engine.Frame();
		Assert.True(map.isGoingBack);
		Assert.Equal("Map", Application.loadedLevelName);
		// The level loads 0.6 seconds later: world 1 level 1 gives "Level-2-2" and current ids 1
		// and 1.
		Engine.Run(0.6f);
		Assert.Equal("Level-2-2", Application.loadedLevelName);
		Assert.Equal(1, Data.GetCurrentWorldId());
		Assert.Equal(1, Data.GetCurrentLevelId());

		// Reloaded straight from the level, the map reopens world 1's panel; after MainMenu it
		// opens closed.
		LoadMap();
		Assert.True(Open && !map.canBeClicked);
		Assert.Equal(1, lsm.GetCurrentWorldData().id);
		Assert.Equal("The Far West", lsm.worldName.text);
		LoadingManager.GetInstance().LoadScene("MainMenu", false);
		Engine.Frame();
		LoadMap();
		Assert.True(!Open && map.canBeClicked);
	}

	[Fact]
	public void UnlockPanelPaysCoinsAndUnlocks()
	{
		LoadMap();
		Click(0);
		lv[3].OnPressLevel();
		lv[3].OnLockedLevelPress();
		Assert.True(unlock.gameObject.activeSelf && !lsm.levelMenu.enabled);
		// Level 3 costs 300: 299 coins change nothing and the panel stays; 1000 drops to 700,
		// closes it and unlocks the level, which Restart keeps.
		Assert.Equal("300", unlock.priceLabel.text);
		Profile.globalData.nbCoins = 299;
		unlock.OnConfirmUnlock();
		Assert.Equal(299, Profile.globalData.nbCoins);
		Assert.Equal(MapNodeStatusType.LOCKED, Profile.GetLevelStatus(0, 3));
		Assert.True(unlock.gameObject.activeSelf);

		Profile.globalData.nbCoins = 1000;
		unlock.OnConfirmUnlock();
		Assert.Equal(700, Profile.globalData.nbCoins);
		Assert.True(!unlock.gameObject.activeSelf && lsm.levelMenu.enabled && Open);
		Assert.True(lsm.goButton.enabled && !lsm.lockerSprite.enabled && !lv[3].locker.enabled);
		Restart();
		Assert.Equal(700, Profile.globalData.nbCoins);
		Assert.Equal(MapNodeStatusType.AVAILABLE, Profile.GetLevelStatus(0, 3));
	}

	[Fact]
	public void ClosingUnlockPanelGivesTheLevelMenuBackButNotTheMap()
	{
		Profile.globalData.nbCoins = 1000;
		LoadMap();
		Click(0);
		lv[4].OnPressLevel();
		lsm.DisplayUnlockPanel();
		// Level 4 costs 600; closing the panel spends nothing, gives the level menu back and keeps
		// the map unclickable with the panel open.
		Assert.Equal("600", unlock.priceLabel.text);
		Assert.False(map.canBeClicked);
		unlock.OnClose();
		Assert.True(!unlock.gameObject.activeSelf && lsm.levelMenu.enabled && !map.canBeClicked && Open);
		Assert.Equal(1000, Profile.globalData.nbCoins);
		Assert.Equal(MapNodeStatusType.LOCKED, Profile.GetLevelStatus(0, 4));
		Profile.globalData.nbBadges = 5;
		// With the panel open a world click cannot unlock world 1; after Back it does.
		Click(1);
		Assert.True(map.worldLockers[1].enabled && lsm.GetCurrentWorldData().id == 0);
		Back();
		Click(1);
		Assert.False(map.worldLockers[1].enabled);
	}
}
