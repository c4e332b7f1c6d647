/*
 * Drives the level objects a runner touches (coins, bonuses, bumpers, turning and freezing areas,
 * breakable platforms, one-way floors, animation and tint triggers, secrets, camera bounds
 * switches and dart launchers) by placing each as a trigger box near the player and sending enter,
 * exit and stay events. RunnerTests, aliased R, starts the running level each test works in, and
 * the helpers here build objects with just the fields each one needs. Tests check player state,
 * counters and renderers, and the checkpoint test checks that a respawn puts every listed object
 * back to its starting state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using R = RunnerTests;

public class ObjectTests : GameTest
{
	Level l;

	/// <summary>An object of the level with a trigger box at x.</summary>
	internal static T Put<T>(float x = 0) where T : Component
	{
		// Each object is a unit box at height 0 and the given x, made a trigger so the player
		// passes through and raises enter and exit events.
		GameObject g = Level.Box(typeof(T).Name, new Vector3(x, 0, 0), Vector2.one, 9).gameObject;
		g.GetComponent<BoxCollider2D>().isTrigger = true;
		return g.AddComponent<T>();
	}

	static AudioSource Sound(Component c)
	{
		// A blank clip lets the test count how often the object plays it.
		AudioSource a = c.gameObject.AddComponent<AudioSource>();
		a.clip = new AudioClip();
		return a;
	}

	Collectible Coin()
	{
		Collectible c = Put<Collectible>();
		// Picked coins are reported to the level's coin counter.
		c.managerToNotify = l.coins.gameObject;
		c.mRenderer = c.gameObject.AddComponent<SpriteRenderer>();
		c.mCollider = c.GetComponent<BoxCollider2D>();
		Sound(c);
		return c;
	}

	Bonus MonkeyBonus()
	{
		Bonus b = Put<Bonus>();
		b.managerToNotify = l.bonus.gameObject;
		b.mRenderer = b.gameObject.AddComponent<SpriteRenderer>();
		b.mCollider = b.GetComponent<BoxCollider2D>();
		b.runnerType = RunnerType.MONKEY;
		return b;
	}

	DartLauncher Darts(TrapProjectileLoopType loop)
	{
		// Launchers sit at x = 10; each dart is an asset with a body, collider and Rocket, fired
		// half a second after the trap starts.
		DartLauncher d = Put<DartLauncher>(10);
		GameObject p = new GameObject("Dart");
		p.AddComponent<Rigidbody2D>();
		p.AddComponent<BoxCollider2D>();
		p.AddComponent<Rocket>();
		Engine.MakeAsset(p);
		d.projectile = p;
		d.data = new TrapProjectileData { loopType = loop, delayBeforeLaunch = 0.5f };
		return d;
	}

	static int Rockets { get { return Object.FindObjectsOfType<Rocket>().Length; } }

	/// <summary>
	/// Receives the end-of-level data sent to the level complete screen, so tests can read which
	/// secrets were saved.
	/// </summary>
	class EndData : MonoBehaviour
	{
		public EndLevelData d;
		void LoadEndOfLeveData(EndLevelData x) { d = x; }
	}

	string[] SecretsAtEnd()
	{
		// Ending the level and waiting 2.5 seconds lets the complete screen receive its data.
		EndData e = l.hud.levelCompleteScreen.AddComponent<EndData>();
		R.Msg(l, "ActivateGameOverCamera", AchievementType.NONE);
		Engine.Run(2.5f);
		return e.d.knownSecrets;
	}

	[Fact]
	public void CoinIsCountedOnce()
	{
		l = R.Run();
		Collectible c = Coin();
		// A second entry adds nothing: the counter stays at one, the coin's collider is off and
		// its sound played once.
		Enter(c, l.Body);
		Enter(c, l.Body);
		Assert.Equal(1, l.coins.NbCoin);
		Assert.Equal("x1", l.hud.coinCounter[1].text);
		Assert.False(c.mCollider.enabled);
		Assert.Equal(1, c.audio.PlayCount);
	}

	[Fact]
	public void BonusTurnsPlayerIntoItsRunnerOnce()
	{
		l = R.Run();
		Bonus b = MonkeyBonus();
		// The monkey runner takes over and the pickup hides.
		Enter(b, l.Body);
		Assert.True(l.monkey.enabled);
		Assert.False(b.mRenderer.enabled || b.mCollider.enabled);
	}

	[Fact]
	public void BumperBouncesAfterDelayAndFreezesWhereItLands()
	{
		l = R.Run();
		Bumper b = Put<Bumper>();
		b.verticalForce = 10;
		b.timeBeforeExecute = 0.2f;
		b.isFreezedDuringTrajectory = true;
		b.freezedBumper = Put<FreezedBumper>(5);
		BumperExitZone zone = Put<BumperExitZone>();
		zone.bumperToNotify = b;
		// Until the player has left the exit zone, a re-entry doesn't bounce: vertical velocity
		// stays 0.
		Enter(b, l.Body);
		Exit(b, l.Body);
		Enter(b, l.Body);
		Engine.Run(0.3f);
		Assert.Equal(0f, R.V(l).y);
		Exit(zone, l.Body);
		// After the zone exit the bounce applies verticalForce 10 upward while keeping the run
		// speed of 8.
		Enter(b, l.Body);
		Engine.Run(0.3f);
		Assert.Equal(new Vector2(8, 10), R.V(l));
		// Landing on the freezed bumper freezes the player; leaving unfreezes, and a second
		// landing no longer freezes.
		Enter(b.freezedBumper, l.Body);
		b.freezedBumper.SendMessage("OnTriggerStay2D", l.Body);
		R.F(2);
		Assert.True(l.player.IsFreezed);
		Exit(b.freezedBumper, l.Body);
		Assert.False(l.player.IsFreezed);
		Enter(b.freezedBumper, l.Body);
		b.freezedBumper.SendMessage("OnTriggerStay2D", l.Body);
		Assert.False(l.player.IsFreezed);
	}

	[Fact]
	public void ChangeDirectionTurnsThePlayer()
	{
		l = R.Run();
		ChangeDirection c = Put<ChangeDirection>();
		c.direction = -1;
		c.playAnim = true;
		Enter(c, l.Body);
		R.F(2);
		Assert.False(l.player.facingRight);
		// The run speed is kept but negated, 8 becoming −8, and the half-turn animation fires
		// once.
		Assert.Equal(-8f, R.V(l).x);
		Assert.Equal(1, l.marcus.anim.GetTriggerCount("DemiTour"));
	}

	static DestroyPlatform Plat(BoxCollider2D c)
	{
		DestroyPlatform p = c.gameObject.AddComponent<DestroyPlatform>();
		p.coll = c;
		p.spriteRenderer = c.gameObject.AddComponent<SpriteRenderer>();
		p.data = new DestroyPlatformData();
		return p;
	}

	[Fact]
	public void PlatformBreaksFromAboveAfterDelay()
	{
		l = R.Run();
		// p turns the ground into a breakable platform, high is a platform two units up, and under
		// sits four units up with destroyUnderneath.
		DestroyPlatform p = Plat(l.ground), high = Plat(Level.Box("P", Vector3.up * 2, Vector2.one));
		p.freezePlayerAfterDestroyingPlatform = true;
		R.F();
		Enter(p, l.Body);
		Enter(high, l.Body);
		DestroyPlatform under = Plat(Level.Box("U", Vector3.up * 4, Vector2.one));
		under.destroyUnderneath = true;
		Enter(under, l.Body);
		// The ground still holds after 0.3 seconds and is gone by 0.7; the player is frozen,
		// waiting for ground, with no horizontal speed.
		Engine.Run(0.3f);
		Assert.True(p.coll.enabled);
		Engine.Run(0.4f);
		Assert.False(p.coll.enabled || p.spriteRenderer.enabled);
		Assert.True(l.player.IsFreezed && l.player.WaitingForGround);
		Assert.Equal(0f, R.V(l).x);
		// Touching high didn't break it, while under broke.
		Assert.True(high.coll.enabled && high.spriteRenderer.enabled);
		Assert.False(under.coll.enabled);
		// The respawn messages bring under back within a second even though the player touched it
		// between them.
		under.SendMessage("OnPlayerRespawned");
		Enter(under, l.Body);
		under.SendMessage("OnPlayerRespawned");
		Engine.Run(1);
		Assert.True(under.coll.enabled && under.spriteRenderer.enabled);
	}

	[Fact]
	public void FreezedAreaFreezesOrDivesInForcedDirection()
	{
		l = R.Run();
		FreezedArea a = Put<FreezedArea>();
		a.rememberWentThrough = true;
		// The first pass freezes the player; with rememberWentThrough set, a second pass runs on
		// at full speed.
		Enter(a, l.Body);
		R.F(2);
		Assert.Equal(0f, R.V(l).x);
		Exit(a, l.Body);
		Enter(a, l.Body);
		R.F(2);
		Assert.Equal(8f, R.V(l).x);
		FreezedArea frog = Put<FreezedArea>(2);
		// A frog-diving area freezes the player and turns them left at −8 until they leave.
		frog.frogDiving = true;
		frog.forceChangeDirection = -1;
		Enter(frog, l.Body);
		R.F(2);
		Assert.True(l.player.IsFreezed);
		Assert.False(l.player.facingRight);
		Assert.Equal(-8f, R.V(l).x);
		Exit(frog, l.Body);
		Assert.False(l.player.IsFreezed);
	}

	[Fact]
	public void OneWayColliderLetsABoxThrough()
	{
		l = R.Run();
		OneWayCollider o = Put<OneWayCollider>();
		o.edgeCollider = Level.Box("Edge", Vector3.up, Vector2.one);
		BoxCollider2D sword = Level.Box("Sword", Vector3.zero, Vector2.one, 0, "Sword");
		// Only the player's body opens the floor: the sword's enter and exit change nothing, while
		// the body makes the edge a trigger on layer 9 and leaving restores it to solid on layer
		// 8.
		Enter(o, sword);
		Assert.False(o.edgeCollider.isTrigger);
		Enter(o, l.Body);
		Assert.True(o.edgeCollider.isTrigger);
		Assert.Equal(9, o.edgeCollider.gameObject.layer);
		Exit(o, sword);
		Assert.True(o.edgeCollider.isTrigger);
		Exit(o, l.Body);
		Assert.False(o.edgeCollider.isTrigger);
		Assert.Equal(8, o.edgeCollider.gameObject.layer);
	}

	[Fact]
	public void PlayAnimationTriggerPlaysAfterDelay()
	{
		l = R.Run();
		PlayAnimationTrigger p = Put<PlayAnimationTrigger>();
		p.playAnimAfter = 1;
		p.triggerName = "Open";
		p.animator = p.gameObject.AddComponent<Animator>();
		p.optionalRendererToEnable = p.gameObject.AddComponent<SpriteRenderer>();
		p.optionalRendererToEnable.enabled = false;
		// With a one-second delay nothing has fired at 0.9 seconds; by 1.1 the renderer is on and
		// Open fired once.
		Engine.Run(0.9f);
		Assert.Empty(p.animator.Triggers);
		Engine.Run(0.2f);
		Assert.True(p.optionalRendererToEnable.enabled);
		Assert.Equal(1, p.animator.GetTriggerCount("Open"));
	}

	internal static SecretTrigger Secret(string id)
	{
		SecretTrigger s = Put<SecretTrigger>();
		s.secretId = id;
		s.loumiAnimator = s.gameObject.AddComponent<Animator>();
		s.audioSource = Sound(s);
		s.secretRendererToDisable = s.gameObject.AddComponent<SpriteRenderer>();
		R.F();
		return s;
	}

	[Fact]
	public void SecretIsFoundOnceAndKnownOnesStayOpen()
	{
		// Secret 0-0-0 is saved as known before the level starts.
		Profile.GetPlayerLevelStatus(0, 0).secretsKnown = new[] { "0-0-0" };
		l = R.Run();
		SecretTrigger old = Secret("0-0-0"), s = Secret("0-0-1");
		// A known secret starts with its renderer already off and doesn't animate when touched.
		Assert.False(old.secretRendererToDisable.enabled);
		Enter(old, l.Body);
		Enter(s, l.Body);
		Enter(s, l.Body);
		Assert.Empty(old.loumiAnimator.Triggers);
		Assert.Equal(1, s.loumiAnimator.GetTriggerCount("Discover"));
		Assert.False(s.secretRendererToDisable.enabled);
		// Only the secret found in this run reaches the end data.
		Assert.Equal(new[] { "0-0-1" }, SecretsAtEnd());
	}

	static SpriteTweenColor Tint()
	{
		SpriteTweenColor t = Put<SpriteTweenColor>();
		t.data = new SpriteTweenColorData { to = Color.red };
		t.sprites = new[] { t.gameObject.AddComponent<SpriteRenderer>() };
		R.F();
		return t;
	}

	[Fact]
	public void SpriteTweenColorTintsInAndBack()
	{
		l = R.Run();
		SpriteTweenColor t = Tint();
		Enter(t, l.Body);
		// Entering tints to red within 1.1 seconds; exiting tints back to white.
		Engine.Run(1.1f);
		Assert.Equal(Color.red, t.sprites[0].color);
		Exit(t, l.Body);
		Engine.Run(1.1f);
		Assert.Equal(Color.white, t.sprites[0].color);
	}

	[Fact]
	public void SwitchLevelAttributesGivesCameraNewBounds()
	{
		l = R.Run();
		CameraScrolling cam = Make<CameraScrolling>();
		Camera c = cam.gameObject.AddComponent<Camera>();
		// Orthographic size 5 and aspect 2 give a view 10 high and 20 wide, half-extents 5 and 10.
		c.orthographicSize = 5;
		c.aspect = 2;
		cam.levelAttributes = Make<LevelAttributes>();
		cam.levelAttributes.bounds = new Rect(-100, -5, 200, 20);
		l.player.transform.position = new Vector3(50, 0, 0);
		R.F();
		// Inside the wide first bounds the camera follows the player to (50, 0).
		Assert.Equal(new Vector3(50, 0, 0), cam.transform.position);
		SwitchLevelAttributes s = Put<SwitchLevelAttributes>(50);
		s.cameraScroll = cam;
		s.onEnterNewLevelAttributes = Make<LevelAttributes>();
		s.onEnterNewLevelAttributes.bounds = new Rect(0, 0, 30, 10);
		Enter(s, l.Body);
		R.F();
		// The new bounds span x 0 to 30 and y 0 to 10, so the centre clamps to x = 30 − 10 = 20
		// and y = 0 + 5 = 5.
		Assert.Equal(new Vector3(20, 5, 0), cam.transform.position);
	}

	[Fact]
	public void TrapLauncherFiresDartsOnceOrLoopingAndRocketsHurt()
	{
		l = R.Run();
		TrapLauncher t = Put<TrapLauncher>();
		DartLauncher once = Darts(TrapProjectileLoopType.ONCE), loop = Darts(TrapProjectileLoopType.LOOP);
		t.traps = new[] { once.gameObject, loop.gameObject };
		Enter(t, l.Body);
		// The second entry doesn't refire: after 0.6 seconds each launcher has fired one rocket,
		// moving left at 5.
		Enter(t, l.Body);
		Engine.Run(0.6f);
		Assert.Equal(2, Rockets);
		Assert.Equal(new Vector2(-5, 0), Object.FindObjectOfType<Rocket>().rigidbody2D.velocity);
		Engine.Run(1f);
		// Another second adds a rocket only from the looping launcher.
		Assert.Equal(3, Rockets);
		Rocket r = Object.FindObjectOfType<Rocket>();
		Enter(r, l.Body);
		R.F();
		// A rocket hit leaves health at 2 and destroys the rocket, which then compares false.
		Assert.Equal(2, l.player.healthManager.CurrentHealth);
		Assert.False(r);
	}

	[Fact]
	public void SlideAndRopeAnimations()
	{
		l = R.Run();
		SlideTrigger s = Put<SlideTrigger>();
		Enter(s, l.Body);
		// A slide sets SlideOn and the slide animator's last trigger; exit clears it and goes back
		// to Idle.
		Assert.True(l.marcus.anim.GetBool("SlideOn"));
		Assert.Equal("Slide", l.gfx.slideAnim.Triggers.Last());
		Exit(s, l.Body);
		Assert.False(l.marcus.anim.GetBool("SlideOn"));
		Assert.Equal("Idle", l.gfx.slideAnim.Triggers.Last());
		SetSpecialAnimArea a = Put<SetSpecialAnimArea>();
		a.animTriggerName = "Rope";
		Enter(a, l.Body);
		// On a rope area, grabbing a wall shows Rope instead of wall friction.
		R.GrabWall(l);
		R.F();
		Assert.True(l.marcus.anim.GetBool("Rope"));
		Assert.False(l.marcus.anim.GetBool("WallFriction"));
	}

	[Fact]
	public void CheckpointRespawnResetsItsObjects()
	{
		l = R.Run();
		Collectible c = Coin();
		Bonus b = MonkeyBonus();
		FreezedArea a = Put<FreezedArea>();
		a.rememberWentThrough = true;
		SecretTrigger s = Secret("0-0-1");
		SpriteTweenColor tint = Tint();
		DestroyPlatform p = Plat(Level.Box("P", Vector3.down, Vector2.one));
		TrapLauncher t = Put<TrapLauncher>();
		DartLauncher d = Darts(TrapProjectileLoopType.LOOP);
		t.traps = new[] { d.gameObject };
		Bumper bu = Put<Bumper>();
		bu.timeBeforeExecute = 0.1f;
		bu.isFreezedDuringTrajectory = true;
		Sound(bu);
		bu.freezedBumper = Put<FreezedBumper>();
		ChangeDirection cd = Put<ChangeDirection>();
		cd.playAnim = true;
		// The bumper is entered past its 0.1-second delay and the turn area used once, before the
		// reset lists are set.
		Enter(bu, l.Body);
		Engine.Run(0.2f);
		Enter(bu, l.Body);
		Exit(bu, l.Body);
		Enter(cd, l.Body);
		// objectsToReset gets every object but the coin, which goes in coinsToReset.
		l.startCp.objectsToReset = new[] { b, a, s, tint, p, t, d, bu, (Component)cd }.Select(o => o.gameObject).ToArray();
		l.startCp.coinsToReset = new[] { c.gameObject };
		// Each object is now triggered: coin taken, monkey bonus taken, area passed, secret found,
		// tint started, platform touched, darts started.
		Enter(c, l.Body);
		Enter(b, l.Body);
		Enter(a, l.Body);
		Exit(a, l.Body);
		Enter(s, l.Body);
		Enter(tint, l.Body);
		Enter(p, l.Body);
		Enter(t, l.Body);
		Engine.Run(1.1f);
		// The coin is moved so the reset must also put it back at the origin.
		c.transform.position = Vector3.up;
		l.startCp.gameObject.SendMessage("OnPlayerRespawned");
		R.F();
		// The respawn removes flying rockets, and the bumper's freeze no longer applies.
		Assert.Equal(0, Rockets);
		bu.freezedBumper.SendMessage("OnTriggerStay2D", l.Body);
		Assert.False(l.player.IsFreezed);
		Enter(cd, l.Body);
		Enter(bu, l.Body);
		// Two more seconds bring no rocket, so the looping launcher was stopped.
		Engine.Run(2);
		Assert.Equal(0, Rockets);
		Assert.True(c.mCollider.enabled && b.mCollider.enabled && b.mRenderer.enabled && p.coll.enabled && p.spriteRenderer.enabled && s.secretRendererToDisable.enabled);
		Assert.Equal(Color.white, tint.sprites[0].color);
		Assert.Equal(Vector3.zero, c.transform.position);
		// Marcus is back in control, so the monkey bonus was undone.
		Assert.True(l.marcus.enabled);
		Enter(c, l.Body);
		Enter(b, l.Body);
		Enter(a, l.Body);
		Enter(t, l.Body);
		Engine.Run(0.6f);
		// Re-entering works as new: the coin counts again, making 2, the area freezes, the
		// launcher fires once, and the bumper sound and turn animation have each run twice in
		// total.
		Assert.Equal(2, l.coins.NbCoin);
		Assert.True(l.monkey.enabled && l.player.IsFreezed);
		Assert.Equal(1, Rockets);
		Assert.Equal(2, bu.audio.PlayCount);
		Assert.Equal(2, l.marcus.anim.GetTriggerCount("DemiTour"));
		// The secret found before the respawn was forgotten, and finding it again fires Discover a
		// second time.
		Assert.Empty(SecretsAtEnd());
		Enter(s, l.Body);
		Assert.Equal(2, s.loumiAnimator.GetTriggerCount("Discover"));
	}
}
