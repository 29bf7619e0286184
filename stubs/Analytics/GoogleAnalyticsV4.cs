// Stand-in for the Google Analytics plug-in's GoogleAnalyticsV4: records and logs every event and
// screen view.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4
{
	/// Test hooks: events as "category|action[|label[|value]]", and screen names, in order.
	public static readonly List<string> Events = new List<string>();
	public static readonly List<string> Screens = new List<string>();

	private static GoogleAnalyticsV4 instance;

	public static GoogleAnalyticsV4 getInstance()
	{
		if (instance == null)
		{
			instance = new GoogleAnalyticsV4();
		}
		return instance;
	}

	public void LogEvent(string eventCategory, string eventAction)
	{
		Record(eventCategory + "|" + eventAction);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel)
	{
		Record(eventCategory + "|" + eventAction + "|" + eventLabel);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Record(eventCategory + "|" + eventAction + "|" + eventLabel + "|" + value);
	}

	public void LogScreen(string title)
	{
		Screens.Add(title);
		Debug.Log("GoogleAnalytics", "Screen: " + title);
	}

	private static void Record(string text)
	{
		Events.Add(text);
		Debug.Log("GoogleAnalytics", "Event: " + text);
	}
}
