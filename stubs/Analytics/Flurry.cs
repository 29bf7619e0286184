// Stand-in for the Flurry analytics plug-in's Flurry singleton: records and logs every event.
using System.Collections.Generic;
using UnityEngine;

public class Flurry : MonoSingleton<Flurry>
{
	/// Test hook: events as "NAME" or "NAME {key=value, ...}", in order.
	public static readonly List<string> Events = new List<string>();

	public void LogEvent(string eventName)
	{
		Record(eventName);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		Record(eventName + " {" + string.Join(", ", pairs) + "}");
	}

	private static void Record(string text)
	{
		Events.Add(text);
		Debug.Log("Flurry", "Event: " + text);
	}
}
