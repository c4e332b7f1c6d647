/*
 * Tests for the running hero, driven through a loaded level. Run loads level 0,0 and starts it,
 * and F steps the engine. Air teleports the player vertically, and Msg delivers Unity messages
 * straight to the player object. Each test feeds input from the HUD, the keyboard or virtual
 * buttons, then checks velocity, gravity scale, flags or animator triggers. Several tests call Run
 * more than once to start a fresh level partway through.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunnerTests : GameTest
{
	/// <summary>
	/// Advances the engine n frames, one by default, so input applied before the call takes effect.
	/// </summary>
	internal static void F(int n = 1) { for (int i = 0; i < n; i++) Engine.Frame(); }
	internal static Vector2 V(Level l) { return l.player.rigidbody2D.velocity; }
	internal static void Msg(Level l, string m, object a) { l.player.gameObject.SendMessage(m, a); }
	/// <summary>
	/// Keeps x and moves the player to height y with z 0; the tests pass 0 to put the hero back on
	/// the ground.
	/// </summary>
	internal static void Air(Level l, float y = 3) { l.player.transform.position = new Vector3(l.player.transform.position.x, y, 0); }

	internal static Level Run(bool unlock = false)
	{
		// Tutorials 4 and 5 are marked known before the level loads; the hit and dash tests pass
		// true.
		if (unlock) { Profile.SetNewTutoKnown(4); Profile.SetNewTutoKnown(5); }
		Level l = Level.Load(0, 0);
		l.Go();
		return l;
	}

	/// <summary>Jumps while running, then touches a WallJump wall ahead in the air.</summary>
	internal static BoxCollider2D GrabWall(Level l)
	{
		// The wall sits just ahead of the player's start and is tagged WallJump, which is the tag
		// the grab checks for.
		BoxCollider2D wall = Level.Box("W", new Vector3(1.2f, 4, 0), new Vector2(0.5f, 4), 11, "WallJump");
		l.hud.JumpButtonPressed();
		// Two frames let the jump start before the player is lifted, so the hero is airborne with
		// running velocity.
		F(2);
		Air(l);
		F();
		// The collision is delivered by hand, so the grab does not depend on the physics step.
		l.player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(wall));
		F();
		return wall;
	}

	[Fact]
	public void HeroJumpsFromGroundOnEachInput()
	{
		Level l = Run();
		l.hud.JumpButtonPressed();
		F(2);
		// A ground jump keeps the run speed of 8 and sets an upward speed of 12.
		Assert.Equal(new Vector2(8, 12), V(l));
		l.player.rigidbody2D.velocity = Vector2.zero;
		Input.Press(KeyCode.UpArrow);
		F(3);
		Assert.Equal(12f, V(l).y);
		Input.Release(KeyCode.UpArrow);
		l.player.rigidbody2D.velocity = Vector2.zero;
		Input.PressButton("Jump");
		F(2);
		Assert.Equal(12f, V(l).y);
		l.player.rigidbody2D.velocity = Vector2.zero;
		// Once airborne, a jump press leaves y at 0, so no second jump happens.
		Air(l);
		l.hud.JumpButtonPressed();
		F(3);
		Assert.Equal(0f, V(l).y);
	}

	[Fact]
	public void HeroGrabsWallJumpWallSlidesAndJumpsOff()
	{
		Level l = Run();
		GrabWall(l);
		// While grabbing, gravity drops to 0.25 and horizontal motion stops.
		Assert.Equal(0.25f, l.player.rigidbody2D.gravityScale);
		Assert.True(l.marcus.AgainstWallJump);
		Assert.True(l.marcus.anim.GetBool("WallFriction"));
		Assert.Equal(0f, V(l).x);
		l.hud.JumpButtonPressed();
		F(2);
		// Jumping off flips facing and mirrors the run speed to -8 while keeping 12 upward, and
		// gravity goes back to 1.
		Assert.False(l.player.facingRight);
		Assert.Equal(new Vector2(-8, 12), V(l));
		Assert.Equal(1f, l.player.rigidbody2D.gravityScale);
		Assert.Equal("WallJump", l.marcus.anim.CurrentState);
		l = Run();
		BoxCollider2D w = Level.Box("W", new Vector3(1, 2, 0), new Vector2(1, 5), 11, "WallJump");
		F(2);
		l.hud.JumpButtonPressed();
		F(2);
		Air(l);
		F();
		Msg(l, "OnCollisionEnter2D", new Collision2D(w));
		// The player is still rising after the jump, so this contact is refused.
		Assert.False(l.marcus.AgainstWallJump);
		// A downward velocity of -1 makes the same contact count as a grab.
		l.player.rigidbody2D.velocity = -Vector2.up;
		Msg(l, "OnCollisionEnter2D", new Collision2D(w));
		Assert.True(l.marcus.AgainstWallJump);
		l = Run();
		GrabWall(l);
		// At height 0.5 the hero leaves the wall, which clears the grab and restores normal
		// gravity.
		Air(l, 0.5f);
		F(2);
		Assert.False(l.marcus.AgainstWallJump);
		Assert.Equal(1f, l.player.rigidbody2D.gravityScale);
	}

	[Fact]
	public void HeroDashesOncePerAirborneStretch()
	{
		Level l = Run(true);
		Air(l);
		l.hud.HitButtonPressed();
		F(2);
		// An air dash doubles the run speed to 16, removes vertical speed and turns off gravity.
		Assert.Equal(new Vector2(16, 0), V(l));
		Assert.Equal(0f, l.player.rigidbody2D.gravityScale);
		Engine.Run(0.5f);
		// After 0.5 s the dash is over, so speed returns to 8 and gravity to 1.
		Assert.Equal(8f, V(l).x);
		Assert.Equal(1f, l.player.rigidbody2D.gravityScale);
		l.hud.HitButtonPressed();
		F();
		// A second dash in the same airborne stretch is ignored.
		Assert.Equal(8f, V(l).x);
		// One frame on the ground makes the dash available again for the next jump.
		Air(l, 0);
		F();
		Air(l);
		l.hud.HitButtonPressed();
		F(2);
		Assert.Equal(16f, V(l).x);
	}

	[Fact]
	public void HeroHitsOnlyWhenUnlockedAndAfterCooldown()
	{
		Level l = Run();
		l.hud.HitButtonPressed();
		F();
		// With the tutorials not marked known, a hit press neither sets Hits nor fires the
		// animator trigger.
		Assert.False(l.player.Hits);
		Assert.Equal(0, l.marcus.anim.GetTriggerCount("Hit"));
		l = Run(true);
		Input.Press(KeyCode.DownArrow);
		F();
		// Hits is true only for the frame of the press and is false again one frame later.
		Assert.True(l.player.Hits);
		Input.Release(KeyCode.DownArrow);
		F();
		Assert.Equal(1, l.marcus.anim.GetTriggerCount("Hit"));
		Assert.False(l.player.Hits);
		l.hud.HitButtonPressed();
		F();
		Assert.Equal(1, l.marcus.anim.GetTriggerCount("Hit"));
		Engine.Run(0.5f);
		l.hud.HitButtonPressed();
		F();
		// 0.5 s after the first hit is still inside the cooldown; the press after another 0.5 s
		// goes through.
		Assert.Equal(1, l.marcus.anim.GetTriggerCount("Hit"));
		Engine.Run(0.5f);
		l.hud.HitButtonPressed();
		F();
		Assert.Equal(2, l.marcus.anim.GetTriggerCount("Hit"));
	}

	/// <summary>
	/// Counts every transform whose name starts with LandFX, including clones.
	/// </summary>
	static int LandFX() { return Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("LandFX")); }

	[Fact]
	public void HeroLandsOnce()
	{
		Level l = Run();
		int sounds = l.fxSource.OneShotCount, fx = LandFX();
		Air(l);
		F(3);
		Air(l, 0);
		// Five frames on the ground must give exactly one landing sound and one effect, not one
		// per frame.
		F(5);
		Assert.Equal(sounds + 1, l.fxSource.OneShotCount);
		Assert.Equal(fx + 1, LandFX());
	}

	[Fact]
	public void HeroStopsAtWallAndTurnsWhenDirectionChanges()
	{
		Level l = Run();
		Level.Box("Wall", new Vector3(1, 0.5f, 0), new Vector2(1, 2), 11, "Wall");
		F(2);
		Assert.Equal(0f, V(l).x);
		Assert.True(l.player.facingRight);
		// A direction of -1 turns the hero around and makes it run left at -8.
		Msg(l, "ChangeDirectionReference", -1f);
		F(3);
		Assert.False(l.player.facingRight);
		Assert.Equal(-8f, V(l).x);
	}

	[Fact]
	public void MonkeyRunsJumpsWithItsDataAndStopsAtWalls()
	{
		Level l = Level.Load(0, 0);
		// The movement data is replaced before Go, so the monkey runs with speed 5 and jump 9.
		l.player.movementData[(int)RunnerType.MONKEY] = new MovementData { maxSpeed = 5, jumpForce = 9 };
		l.Go();
		var ach = Profile.globalData.playerAchievements.First(a => a.id == (int)AchievementType.TRANSFO_MONKEY);
		l.bonus.PicksUp(RunnerType.MONKEY);
		// The pickup happens twice, but the achievement amount must only reach 1.
		l.bonus.PicksUp(RunnerType.MONKEY);
		F(2);
		Assert.True(l.monkey.enabled);
		Assert.False(l.marcus.enabled);
		Assert.Equal(1, ach.currentAmount);
		Assert.Equal(new Vector2(5, 0), V(l));
		// For the monkey the hit button also jumps.
		l.hud.HitButtonPressed();
		F(2);
		Assert.Equal(9f, V(l).y);
		l.player.rigidbody2D.velocity = Vector2.zero;
		l.hud.JumpButtonPressed();
		F(2);
		Assert.Equal(9f, V(l).y);
		Level.Box("Wall", new Vector3(1, 0.5f, 0), new Vector2(1, 2), 11, "Wall");
		F(2);
		Assert.Equal(0f, V(l).x);
	}

	[Fact]
	public void RespawnRestoresCheckpointRunner()
	{
		Level l = Run();
		l.bonus.PicksUp(RunnerType.MONKEY);
		F();
		// Three hits, 0.6 s apart, followed by 2 s; afterwards Marcus runs again at 8 instead of
		// the monkey.
		for (int i = 0; i < 3; i++) { l.Hit(); Engine.Run(0.6f); }
		Engine.Run(2);
		Assert.True(l.marcus.enabled);
		Assert.False(l.monkey.enabled);
		Assert.Equal(8f, V(l).x);
	}

	[Fact]
	public void FreezeStopsRunAndJumpUntilReleasedOrGround()
	{
		Level l = Run();
		Msg(l, "OnFreezePlayer", true);
		l.hud.JumpButtonPressed();
		F(3);
		// Frozen, the hero neither runs nor jumps.
		Assert.Equal(Vector2.zero, V(l));
		Msg(l, "OnFreezePlayer", false);
		F(2);
		Assert.Equal(8f, V(l).x);
		Air(l);
		Msg(l, "OnFreezePlayerUntilGround", null);
		F(3);
		// After OnFreezePlayerUntilGround the hero waits in the air with no horizontal speed.
		// Reaching the ground clears both the waiting and frozen states.
		Assert.True(l.player.WaitingForGround);
		Assert.Equal(0f, V(l).x);
		Air(l, 0);
		F(2);
		Assert.False(l.player.IsFreezed || l.player.WaitingForGround);
		Assert.Equal(8f, V(l).x);
	}

	[Fact]
	public void BlocksAreMeasuredAtMarkersOnFacingSide()
	{
		Level l = Run();
		Level.Box("Top", new Vector3(0.8f, 1.3f, 0), new Vector2(0.5f, 2), 11);
		Level.Box("Back", new Vector3(-0.8f, 0, 0), new Vector2(0.5f, 0.7f), 8);
		F(2);
		// The Top box overlaps the marker above the hero, while the Back box is behind and does
		// not yet count.
		Assert.True(l.player.blockedTop && l.player.Grounded);
		Assert.False(l.player.IsBlocked() || l.player.blockedBottom);
		Assert.Equal(0f, V(l).x);
		Msg(l, "ForceFlip", -1f);
		// ForceFlip is sent twice, but the scale must end at -1, so the second message does not
		// flip back.
		Msg(l, "ForceFlip", -1f);
		// Collisions are re-checked at once, without waiting a frame.
		l.player.ManualCheckColl();
		Assert.Equal(-1f, l.player.transform.localScale.x);
		Assert.True(l.player.IsBlocked() && l.player.blockedBottom);
		Assert.False(l.player.blockedTop);
		Air(l);
		l.player.ManualCheckColl();
		Assert.False(l.player.Grounded);
	}
}
