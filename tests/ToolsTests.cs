/*
 * Tests for level tools and device helpers: tiled level screenshots, the FPS readout colours,
 * turning off objects and swapping materials on low devices, and the landing, slide and sword
 * effects. Some tests change shared state, such as the working directory or GUI.color, and restore
 * it in finally blocks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Device and level tools.</summary>
public class ToolsTests : GameTest
{
	[Fact]
	public void ScreenshotsTileTheLevelBoundsAndPutTheCameraBack()
	{
		string cwd = Directory.GetCurrentDirectory();
		// Screenshots are written under the working directory, so the test moves into save and
		// moves back in finally.
		Directory.SetCurrentDirectory(save);
		try
		{
			Application.LoadLevel("Level-1-1");
			Engine.Frame();
			// The screenshot tool is set up against objects with these names, and Marcus must be
			// gone once the camera activates.
			foreach (string n in new[] { "Marcus", "mainCamera", "[INVENTORY]", "[FX]-WarpZone", "CHECKPOINT-MANAGER" })
				new GameObject(n);
			BackgroundParallax back = Make<BackgroundParallax>();
			GameObject g = Boot.Inactive("ScreenCamera");
			g.transform.position = new Vector3(0, 0, -10);
			AutomaticScreenshot shot = g.AddComponent<AutomaticScreenshot>();
			shot.mCamera = g.AddComponent<Camera>(); // tiles of 16 x 10: rows of 4, 4 and 2
			shot.levelAttr = Make<LevelAttributesForScreenShot>();
			shot.levelAttr.bounds = new Rect(0, 0, 30, 15);
			g.SetActive(true);
			Assert.Null(GameObject.Find("Marcus"));
			Engine.Frame();
			// The background parallax is destroyed after the first frame.
			Assert.True(back == null);
			Assert.NotEqual(0f, g.transform.position.x);
			Engine.Run(0.5f);
			// The camera moves while tiles are captured and is back at its start after 0.5 s.
			Assert.Equal(new Vector3(0, 0, -10), g.transform.position);
			string[] files = Directory.GetFiles(Path.Combine(save, "Screenshots"));
			Assert.Equal(10, files.Length);
			Assert.Contains(files, f => f.EndsWith("Screenshot-Level-1-1-9.png"));
		}
		finally { Directory.SetCurrentDirectory(cwd); }
	}

	[Fact]
	public void FpsShowsItsColourThresholdsAndNeedsAGuiText()
	{
		GameObject g = Boot.Inactive("FPS");
		g.AddComponent<GUIText>();
		g.AddComponent<HUDFPS>();
		g.SetActive(true);
		HUDFPS lone = Make<HUDFPS>();
		try
		{
			// At 60 fps the readout shows green, at 20 fps yellow, and at 5 fps red.
			Engine.Run(0.6f, 1f / 60f);
			g.SendMessage("OnGUI");
			Assert.Equal(Color.green, GUI.color);
			Engine.Run(1.1f, 1f / 20f);
			g.SendMessage("OnGUI");
			Assert.Equal(Color.yellow, GUI.color);
			Engine.Run(2f, 0.2f);
			g.SendMessage("OnGUI");
			Assert.Equal(Color.red, GUI.color);
			// An FPS component with no GUIText disables itself and logs the error.
			Assert.False(lone.enabled);
			Assert.Contains("UtilityFramesPerSecond needs a GUIText component!", Debug.Messages);
		}
		finally { GUI.color = Color.white; }
	}

	[Fact]
	public void LowDeviceObjectsTurnOffAndTakeLowMaterialsWhenTheCountsMatch()
	{
		Assert.False(Make<LowDeviceDisabler>().gameObject.activeSelf);
		Material[] low = { new Material(), new Material() };
		// Materials are swapped only when the counts match: two own and two low are replaced,
		// while a single own material is kept.
		Renderer mesh = Swap<MeshRenderer>(false, low, 2);
		Renderer other = Swap<MeshRenderer>(false, low, 1);
		Renderer skinned = Swap<SkinnedMeshRenderer>(true, low, 2);
		Assert.Equal(low, mesh.materials);
		Assert.NotSame(low[0], other.materials[0]);
		Assert.Equal(low, skinned.materials);
	}

	static Renderer Swap<T>(bool skinned, Material[] low, int count) where T : Renderer
	{
		// All fields are set while the object is inactive, so the component sees them when it is
		// switched on.
		GameObject g = Boot.Inactive("Prop");
		T r = g.AddComponent<T>();
		Material[] own = new Material[count];
		for (int i = 0; i < count; i++) own[i] = new Material();
		r.materials = own;
		ChangeMaterialProperties c = g.AddComponent<ChangeMaterialProperties>();
		c.isSkinnedMesh = skinned;
		c.lowDevicesMaterials = low;
		g.SetActive(true);
		return r;
	}

	[Fact]
	public void EffectsFollowLandingSlidesAndDashHits()
	{
		Profile.SetNewTutoKnown(4);
		Profile.SetNewTutoKnown(5);
		Level l = Level.Load(0, 0);
		// Loading plays the landing effect and its first sound, and Go removes it.
		Assert.NotNull(GameObject.Find("LandFX(Clone)"));
		Assert.Same(l.fx.clips[0].audioClips[0], l.fxSource.LastOneShot);
		l.Go();
		Assert.Null(GameObject.Find("LandFX(Clone)"));
		SlideTrigger slide = Make<SlideTrigger>();
		Enter(slide, l.player);
		Exit(slide, l.player);
		// Entering and leaving the slide trigger fires Slide and then Idle.
		Assert.Equal(new[] { "Slide", "Idle" }, l.gfx.slideAnim.Triggers.Distinct());
		l.player.transform.position = new Vector3(l.player.transform.position.x, 3, 0); // in the air
		Input.Press(KeyCode.DownArrow);
		Engine.Run(0.1f);
		// Pressing down in the air fires the sword effect, and it returns to Idle 0.5 s later.
		Assert.Equal(new[] { "Hits" }, l.gfx.swordFXAnim.Triggers);
		Engine.Run(0.5f);
		Assert.Equal("Idle", l.gfx.swordFXAnim.Triggers[^1]);
	}
}
