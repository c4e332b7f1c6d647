using System;
using System.IO;
using UnityEngine;
using Xunit;

// Engine state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game as the first scene does, on a save folder of its own, and checks on
/// the way out that no game code threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string save;

	protected GameTest()
	{
		save = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		Umeng.Analytics.Events.Clear();
		Boot.Start(save);
	}

	protected static PlayerDataManager Profile { get { return PlayerDataManager.GetInstance(); } }
	protected static DataManager Data { get { return DataManager.GetInstance(); } }

	/// <summary>Restarts the program on the same save folder.</summary>
	protected void Restart()
	{
		Boot.Start(save);
	}

	internal static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	/// <summary>A tween the host wires: it plays only when the game calls Play.</summary>
	internal static T Tween<T>(string name = null) where T : UITweener
	{
		T t = Make<T>(name);
		t.enabled = false;
		return t;
	}

	protected static void Enter(Component trigger, Component other)
	{
		trigger.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
	}

	protected static void Exit(Component trigger, Component other)
	{
		trigger.gameObject.SendMessage("OnTriggerExit2D", other.GetComponent<Collider2D>());
	}

	public void Dispose()
	{
		Exception[] thrown = Engine.Exceptions.ToArray();
		PluginManager.AnswerPaid = false;
		Engine.Clear();
		try { Directory.Delete(save, true); } catch (IOException) { }
		Assert.Empty(thrown);
	}
}
