/*
 * Builds, for tests, the objects a level scene holds: ground, a player object carrying
 * PlayerController, MarcusController and MonkeyController that share one SpeedController and one
 * set of collision checkers, two checkpoints under a manager, and a HUD wired to tutorial, coin,
 * bonus and pre-level managers. Load installs Build as Engine.SceneBuilder, sets the current
 * level, loads the scene and steps two frames. Objects from Boot.Inactive are wired first and
 * activated only afterwards. Go and Hit then drive the loaded level.
 */
using System.Linq;
using UnityEngine;
using static GameTest;

/// <summary>
/// Builds a level scene as the editor would hold it: ground, the player with both runners, two
/// checkpoints, the HUD with its pre-level manager, tutorials, coins and bonus managers.
/// </summary>
public class Level
{
	public PlayerController player;
	public MarcusController marcus;
	public MonkeyController monkey;
	public HudManager hud;
	public PreLevelManager pre;
	public Checkpoint startCp, cp2;
	public CoinManager coins;
	public BonusManager bonus;
	public TutorialDisplayManager tuto;
	public FxController fx;
	public GFXController gfx;
	public AudioSource fxSource;
	public BoxCollider2D ground;

	public BoxCollider2D Body { get { return player.GetComponent<BoxCollider2D>(); } }

	/// <summary>
	/// Loads the level's scene (world and level from 0) built by this class, with `wire` done before
	/// the scene wakes, and runs two frames.
	/// </summary>
	public static Level Load(int world, int level, System.Action<Level> wire = null)
	{
		// Created first because the builder closure captures it, so Build fills the very instance
		// that is returned.
		Level l = new Level();
		DataManager.GetInstance().SetCurrentLevel(world, level);
		// The scene name passed to the builder is ignored; wire runs after Build, so it can
		// replace values Build set, such as hud.associatedTutos.
		Engine.SceneBuilder = s => { l.Build(); if (wire != null) wire(l); };
		// Indices are zero-based but the scene name is one-based: Load(0, 0) loads "Level-1-1".
		Application.LoadLevel("Level-" + (world + 1) + "-" + (level + 1));
		Engine.Frame();
		Engine.Frame();
		return l;
	}

	static GameObject Child(string name, GameObject parent, Vector3 local)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = local;
		return g;
	}

	public static BoxCollider2D Box(string name, Vector3 pos, Vector2 size, int layer = 8, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.layer = layer;
		g.tag = tag;
		g.transform.position = pos;
		BoxCollider2D b = g.AddComponent<BoxCollider2D>();
		b.size = size;
		return b;
	}

	void Build()
	{
		// Centred at y -1 with height 1, its top is at y -0.5, level with the bottom of the
		// player's 1 by 1 box and its groundCheck when the player stands at the origin.
		ground = Box("Ground", new Vector3(0, -1, 0), new Vector2(400, 1));
		GameObject sfx = Boot.Inactive("[SFX]");
		fxSource = sfx.AddComponent<AudioSource>();
		fx = sfx.AddComponent<FxController>();
		fx.audioSource = fxSource;
		fx.clips = new ClipAudio[] { new ClipAudio { id = "LAND", audioClips = new AudioClip[] { new AudioClip() } } };
		sfx.SetActive(true);

		GameObject p = Boot.Inactive("Marcus");
		p.tag = "Player";
		p.layer = 10;
		p.AddComponent<Rigidbody2D>();
		p.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
		// All three controllers share this checker parent; Mid and Mid-2 use the same offset (0.6,
		// 0, 0).
		GameObject checkers = Child("Checkers", p, Vector3.zero);
		Child("groundCheck", checkers, new Vector3(0, -0.5f, 0));
		Child("blockCheck-Top", checkers, new Vector3(0.6f, 0.4f, 0));
		Child("blockCheck-Mid", checkers, new Vector3(0.6f, 0f, 0));
		Child("blockCheck-Bottom", checkers, new Vector3(0.6f, -0.3f, 0));
		Child("blockCheck-Mid-2", checkers, new Vector3(0.6f, 0f, 0));
		Child("blockCheck-MidBase-2", checkers, Vector3.zero);
		player = p.AddComponent<PlayerController>();
		player.collisionCheckersParent = checkers.transform;
		player.sfxController = fx;
		SpeedController speed = p.AddComponent<SpeedController>();
		p.AddComponent<DeathManager>();
		p.AddComponent<PlayerHealthManager>();
		gfx = Make<GFXController>("GFX");
		gfx.marcus = p.transform;
		gfx.landFXPrefab = new GameObject("LandFX");
		Engine.MakeAsset(gfx.landFXPrefab);
		gfx.slideAnim = gfx.gameObject.AddComponent<Animator>();
		gfx.swordFXAnim = Make<Animator>("SwordFX");
		// The player's own Animator and SpriteRenderer go to marcus, monkey gets them on separate
		// objects, and both runners use gfx as fxController.
		Animator anim = p.AddComponent<Animator>();
		marcus = p.AddComponent<MarcusController>();
		marcus.playerController = player;
		marcus.speedController = speed;
		marcus.collisionCheckersParent = checkers.transform;
		marcus.anim = anim;
		marcus.mRenderer = p.AddComponent<SpriteRenderer>();
		marcus.fxController = gfx;
		// 1 << 11 is 2048, a mask of layer 11 alone, which excludes the ground on layer 8 and the
		// player on layer 10.
		marcus.blockMaskMid = 1 << 11;
		monkey = p.AddComponent<MonkeyController>();
		monkey.playerController = player;
		monkey.speedController = speed;
		monkey.collisionCheckersParent = checkers.transform;
		monkey.anim = Make<Animator>("MonkeyAnim");
		monkey.mRenderer = Make<SpriteRenderer>("MonkeyRenderer");
		monkey.fxController = gfx;
		monkey.blockMaskMid = 1 << 11;
		p.SetActive(true);

		GameObject manager = Boot.Inactive("CHECKPOINT-MANAGER");
		manager.AddComponent<CheckpointManager>();
		startCp = MakeCheckpoint("[LD]Checkpoint-Start", Vector3.zero);
		cp2 = MakeCheckpoint("[LD]Checkpoint-2", new Vector3(20, 0, 0));
		manager.SetActive(true);

		GameObject h = Boot.Inactive("HUD");
		hud = h.AddComponent<HudManager>();
		hud.chokoPanel = new GameObject("Choko");
		hud.panelPreGame = new GameObject("PreGame");
		hud.panelPreGameScale = Tween<TweenScale>("PreGameScale");
		hud.panelBadgesPosition = Tween<TweenPosition>("BadgesPosition");
		hud.panelInGame = new GameObject("InGame");
		hud.chrono = Make<UILabel>("Chrono");
		hud.healthSprites = Enumerable.Range(0, 5).Select(i => Make<UISprite>("Heart" + i)).ToArray();
		// Tests read index 0 in the pre-level and index 1 during the run.
		hud.coinCounter = new UILabel[] { Make<UILabel>("CoinsPre"), Make<UILabel>("CoinsGame") };
		hud.alphaTweens = new TweenAlpha[] { Tween<TweenAlpha>("Panel-Top") };
		TweenAlpha bottom = Tween<TweenAlpha>("Panel-Bottom");
		bottom.gameObject.AddComponent<UIPanel>();
		// Rebuilt with two entries: Panel-Top kept first, then Panel-Bottom with its UIPanel.
		hud.alphaTweens = new TweenAlpha[] { hud.alphaTweens[0], bottom };
		hud.preLevelAlphaTweens = new TweenAlpha[] { Tween<TweenAlpha>("PreAlpha") };
		hud.pausePanel = new GameObject("Pause");
		hud.objectsToHideOnPause = new GameObject[] { new GameObject("Buttons") };
		hud.jumpButton = Make<UISprite>("Jump");
		hud.hitButton = Make<UISprite>("Hit");
		hud.countdownLabel = Make<UILabel>("Countdown");
		hud.countdownLabelAlpha = Tween<TweenAlpha>("CountdownAlpha");
		// Left inactive; LevelTests puts LevelCompleteManager here and treats this object's
		// activation as the results screen opening.
		hud.levelCompleteScreen = Boot.Inactive("LevelComplete");
		hud.ephiPanel = new GameObject("Ephi");
		hud.ephiLabel = Make<UILabel>("EphiLabel");
		hud.sfxController = fx;
		hud.inGameAchievementPopUp = null;
		GameObject t = Boot.Inactive("Tuto");
		tuto = t.AddComponent<TutorialDisplayManager>();
		tuto.panel = Boot.Inactive("TutoPanel");
		tuto.titleLabel = Make<UILabel>("TutoTitle");
		tuto.textLabel = Make<UILabel>("TutoText");
		t.SetActive(true);
		hud.tutoDisplayManager = tuto;
		hud.associatedTutos = new TutorialData[0];
		coins = Make<CoinManager>("[COINS]");
		coins.hud = hud;
		hud.coinManager = coins;
		bonus = Make<BonusManager>("[BONUS]");
		hud.bonusManager = bonus;
		pre = Make<PreLevelManager>("PreLevel");
		pre.hud = hud;
		h.SetActive(true);
		Make<JoyStickMenu>("[INVENTORY]");
	}

	/// <summary>
	/// Each checkpoint gets a 2D collider, a HitBoxArea2D notifying its own object, and empty reset
	/// lists that tests may replace; the object is activated last.
	/// </summary>
	Checkpoint MakeCheckpoint(string name, Vector3 pos)
	{
		GameObject g = Boot.Inactive(name);
		g.transform.position = pos;
		g.AddComponent<BoxCollider2D>();
		Checkpoint c = g.AddComponent<Checkpoint>();
		g.AddComponent<HitBoxArea2D>().notifyObjectWhenHit = g;
		c.objectsToReset = new GameObject[0];
		c.coinsToReset = new GameObject[0];
		c.mobsToReset = new GameObject[0];
		g.SetActive(true);
		return c;
	}

	/// <summary>Presses Go and runs the countdown to the run's start.</summary>
	public void Go()
	{
		// 6.5 seconds passes the countdown: in the countdown test the player is still stopped 4.5
		// seconds after the press and runs at speed 8 by 5.5.
		pre.OnGoButtonPressed();
		Engine.Run(6.5f);
	}

	/// <summary>Hits the player as a trap does.</summary>
	public void Hit()
	{
		// SendMessage reaches every component on the player object; in the tests one call takes
		// health from 3 to 2.
		player.gameObject.SendMessage("CheckForDamage", new HitInfo("Enemy", null));
	}
}
