// Plain stand-in of the Android billing plugin (CmBillingAndroid + PluginManager): it answers unpaid.
using UnityEngine;

public class CmBillingAndroid
{
	static CmBillingAndroid instance;

	public static CmBillingAndroid Instance
	{
		get { if (instance == null) instance = new CmBillingAndroid(); return instance; }
	}

	/// <summary>The device's music switch; on unless a host or test turns it off.</summary>
	public bool MusicEnabled = true;

	public bool IsMusicEnabled()
	{
		return MusicEnabled;
	}
}

public static class PluginManager
{
	/// <summary>
	/// Only a test's own call sets this: then Purchase answers paid. Nothing in the game, the start
	/// or the settings sets it; the tests' teardown clears it.
	/// </summary>
	public static bool AnswerPaid;

	public static void showlog(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Answers at once: sends "onPurchaseFailedEvent" to every active object that handles it;
	/// when AnswerPaid, sends "onProductPurchaseSuccess" with the item instead.
	/// </summary>
	public static void Purchase(string item)
	{
		string message = AnswerPaid ? "onProductPurchaseSuccess" : "onPurchaseFailedEvent";
		Debug.Log("PluginManager.Purchase " + item + ": " + (AnswerPaid ? "paid" : "unpaid"));
		foreach (GameObject go in Engine.SceneObjects())
			go.Send(message, AnswerPaid ? item : null, AnswerPaid, SendMessageOptions.DontRequireReceiver);
	}
}
