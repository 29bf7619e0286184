using UnityEngine;

/// <summary>
/// The game's logger: optional tag in front of the message, handed on to the engine's console.
/// </summary>
public class Debug
{
	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void Log(string tag, object message)
	{
		UnityEngine.Debug.Log("[" + tag + "] " + message);
	}

	public static void LogWarning(string tag, object message)
	{
		UnityEngine.Debug.LogWarning("[" + tag + "] " + message);
	}

	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static void LogError(string tag, object message)
	{
		UnityEngine.Debug.LogError("[" + tag + "] " + message);
	}

	public static void DrawLine(Vector3 start, Vector3 end, Color color)
	{
		UnityEngine.Debug.DrawLine(start, end, color);
	}
}
