// Stand-in for the game's device plug-in (local notifications and the rate-the-app prompt):
// records and logs each request.
using System.Collections.Generic;
using UnityEngine;

public class NativePlugin
{
	private static NativePlugin instance;

	/// Test hooks: notifications as "title|message|delaySeconds|extra", and rate prompts shown.
	public readonly List<string> Notifications = new List<string>();
	public readonly List<RateApplicationData> RateMePrompts = new List<RateApplicationData>();

	public static NativePlugin Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new NativePlugin();
			}
			return instance;
		}
	}

	/// <summary>
	/// Schedules a local notification delaySeconds from now.
	/// </summary>
	public void ShowNotification(string message, int delaySeconds, string title, string extra)
	{
		Notifications.Add(title + "|" + message + "|" + delaySeconds + "|" + extra);
		Debug.Log("NativePlugin", "Notification in " + delaySeconds + " s: " + title + ": " + message);
	}

	/// <summary>
	/// Shows the rate-the-app prompt.
	/// </summary>
	public void ShowRateMe(RateApplicationData data)
	{
		RateMePrompts.Add(data);
		Debug.Log("NativePlugin", "Rate prompt: " + data.title + ": " + data.message);
	}
}
