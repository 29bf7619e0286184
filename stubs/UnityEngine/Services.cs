// Stand-in for Unity's platform services: Social (Game Center / social API) with
// UnityEngine.SocialPlatforms.IAchievement, Unity Analytics (UnityEngine.Analytics.Analytics), and an
// empty UnityEngine.UI namespace so `using UnityEngine.UI;` compiles. No service is reachable here:
// Social answers no achievements; analytics events are recorded and logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// An achievement as the social platform reports it.
	/// </summary>
	public interface IAchievement
	{
		string id { get; set; }
	}
}

namespace UnityEngine
{
	/// <summary>
	/// The social platform (Game Center on iOS); none is signed in here.
	/// </summary>
	public static class Social
	{
		/// <summary>
		/// Answers at once with no achievements.
		/// </summary>
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievement[0]);
			}
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	/// <summary>
	/// Unity Analytics: each event is kept in Events as a readable line and logged.
	/// </summary>
	public static class Analytics
	{
		/// <summary>
		/// Every event sent, oldest first, e.g. "CustomEvent LEVEL_1_OPEN {}" or
		/// "Transaction add_1k_coins 0.99 USD".
		/// </summary>
		public static readonly List<string> Events = new List<string>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(pair => pair.Key + ": " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			return Record("CustomEvent " + customEventName + " {" + data + "}");
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
		{
			return Record("Transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
		}

		static AnalyticsResult Record(string line)
		{
			Events.Add(line);
			UnityEngine.Debug.Log("[Unity Analytics] " + line);
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.UI
{
}
