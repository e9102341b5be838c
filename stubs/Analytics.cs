// Stand-in for Unity Analytics (UnityEngine.Analytics): each event is printed as
// `analytics: NAME [values]` instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>
		/// Only prints the name; Unity's version sends the event and returns an AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string customEventName)
		{
			Console.WriteLine("analytics: " + customEventName);
		}
	}

	public static class AnalyticsEvent
	{
		public static void Custom(string eventName, IDictionary<string, object> eventData = null)
		{
			Console.WriteLine("analytics: " + eventName + string.Concat((eventData ?? new Dictionary<string, object>()).Select(pair => " " + pair.Key + "=" + pair.Value)));
		}

		public static void LevelStart(int levelIndex)
		{
			Console.WriteLine("analytics: LevelStart " + levelIndex);
		}

		public static void LevelComplete(int levelIndex)
		{
			Console.WriteLine("analytics: LevelComplete " + levelIndex);
		}

		public static void LevelFail(int levelIndex)
		{
			Console.WriteLine("analytics: LevelFail " + levelIndex);
		}
	}
}
