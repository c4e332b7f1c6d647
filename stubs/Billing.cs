// Plain stand-in of the Android billing plugin (CmBillingAndroid + PluginManager): it answers unpaid.
using System;
using System.Collections.Generic;
using System.Reflection;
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
	/// or the settings sets it, and nothing resets it.
	/// </summary>
	public static bool AnswerPaid;

	public static void showlog(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Answers at once: sends "onPurchaseFailedEvent" to every active object with a component that
	/// has that method; when AnswerPaid, sends "onProductPurchaseSuccess" with the item instead.
	/// </summary>
	public static void Purchase(string item)
	{
		string message = AnswerPaid ? "onProductPurchaseSuccess" : "onPurchaseFailedEvent";
		Debug.Log("PluginManager.Purchase " + item + ": " + (AnswerPaid ? "paid" : "unpaid"));
		List<GameObject> receivers = new List<GameObject>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb == null || !mb.gameObject.activeInHierarchy || receivers.Contains(mb.gameObject)) continue;
			if (HasMethod(mb.GetType(), message)) receivers.Add(mb.gameObject);
		}
		foreach (GameObject go in receivers)
		{
			if (AnswerPaid) go.SendMessage(message, item);
			else go.SendMessage(message);
		}
	}

	static bool HasMethod(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
			if (t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
				return true;
		return false;
	}
}
