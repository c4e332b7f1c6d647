// Plain stand-in of the Umeng analytics SDK: each call is logged and kept in Analytics.Events.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		public static string AppKey = "";
		public static string ChannelId = "";

		/// <summary>Every call, in order, as readable text (e.g. "StartLevel Level-1-2").</summary>
		public static List<string> Events = new List<string>();

		/// <summary>
		/// Every call ends here. It only adds the text to Events and logs it, where the Umeng SDK
		/// sends events to its analytics service.
		/// </summary>
		protected static void Record(string entry)
		{
			Events.Add(entry);
			Debug.Log("Umeng: " + entry);
		}

		public static void onResume(string appKey, string channelId)
		{
			Record("onResume " + appKey + " " + channelId);
		}

		public static void onPause()
		{
			Record("onPause");
		}

		public static void onKillProcess()
		{
			Record("onKillProcess");
		}
	}

	public class GA : Analytics
	{
		public enum PaySource
		{
			移动 = 1
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
			Record("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		public static void SetLogEnabled(bool enabled)
		{
			Record("SetLogEnabled " + enabled);
		}

		public static void StartLevel(string level)
		{
			Record("StartLevel " + level);
		}

		public static void FinishLevel(string level)
		{
			Record("FinishLevel " + level);
		}

		public static void FailLevel(string level)
		{
			Record("FailLevel " + level);
		}

		public static void Pay(double cash, PaySource source, double coin)
		{
			Record("Pay " + cash + " " + source + " " + coin);
		}
	}
}
