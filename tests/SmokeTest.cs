using UnityEngine;
using Xunit;

public class SmokeTest : GameTest
{
	[Fact]
	public void LevelRuns()
	{
		Level l = Level.Load(0, 0);
		l.Go();
		Assert.Equal(8f, l.player.rigidbody2D.velocity.x);
	}
}
