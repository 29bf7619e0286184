// Stand-in for the engine's (Unity's) runtime services: Time, Input, Application, Screen,
// PlayerPrefs and the console. Input is set by the host for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float fixedDeltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public enum TouchPhase
	{
		Began,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		// What the host asked for since the last frame.
		internal static bool pressPending, releasePending;
		internal static HashSet<string> buttonsDownPending = new HashSet<string>();
		internal static HashSet<string> buttonsUpPending = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		// What the scripts see this frame.
		static bool held, down, up;
		static HashSet<string> buttonsHeld = new HashSet<string>();
		static HashSet<string> buttonsDown = new HashSet<string>();
		static HashSet<string> buttonsUp = new HashSet<string>();

		public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

		internal static void BeginFrame()
		{
			down = pressPending;
			up = releasePending;
			held = (held || down) && !up;
			pressPending = releasePending = false;
			buttonsDown = new HashSet<string>(buttonsDownPending);
			buttonsUp = new HashSet<string>(buttonsUpPending);
			buttonsHeld.UnionWith(buttonsDown);
			buttonsHeld.ExceptWith(buttonsUp);
			buttonsDownPending.Clear();
			buttonsUpPending.Clear();
		}

		internal static void Reset()
		{
			pressPending = releasePending = held = down = up = false;
			buttonsDownPending.Clear();
			buttonsUpPending.Clear();
			buttonsHeld.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
			axes.Clear();
			mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		}

		/// <summary>The screen press is one touch as well as the left mouse button.</summary>
		public static int touchCount { get { return held || down || up ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			return new Touch { position = mousePosition, phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Stationary };
		}

		public static bool GetMouseButton(int button) { return button == 0 && (held || down); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static bool GetButton(string buttonName) { return buttonsHeld.Contains(buttonName) || buttonsDown.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		tvOS = 31
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string dataPath = AppContext.BaseDirectory;
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
		}

		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		static void Write(string level, object message)
		{
			string line = level + message;
			EngineHost.Log.Add(line);
			if (EngineHost.Echo)
			{
				Console.WriteLine(line);
			}
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	/// <summary>
	/// The host's side of the engine, for the example and the tests: registers scenes and prefabs,
	/// loads a scene, steps frames, feeds input and resets everything. Nothing in src/ calls it.
	/// </summary>
	public static class EngineHost
	{
		public static readonly List<string> Log = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool Echo = true;

		public static void RegisterScene(string name, Action build) { Engine.sceneBuilders[name] = build; }

		/// <summary>The builder runs once, on the first load; what it creates is an asset, outside every scene.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { Engine.prefabBuilders[path] = build; }

		/// <summary>Creates objects as assets (no lifecycle, not in the scene), as the project's prefabs are.</summary>
		public static T Asset<T>(Func<T> build)
		{
			Engine.assetDepth++;
			try
			{
				return build();
			}
			finally
			{
				Engine.assetDepth--;
			}
		}

		public static void LoadScene(string name) { Engine.LoadScene(name); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Engine.Frame();
			}
		}

		public static void Run(float seconds) { Step((int)Math.Ceiling(seconds / Time.deltaTime - 1e-3)); }

		public static RuntimePlatform Platform { set { Application.platform = value; } }

		public static Vector3 MousePosition { set { Input.mousePosition = value; } }

		/// <summary>Press and release the screen (a touch and the left mouse button) over two frames.</summary>
		public static void Tap()
		{
			Press();
			Step();
			Release();
			Step();
		}

		public static void Press() { Input.pressPending = true; }
		public static void Release() { Input.releasePending = true; }

		/// <summary>Press and release a named button (Submit, Cancel, Jump...) over two frames.</summary>
		public static void Button(string name)
		{
			Input.buttonsDownPending.Add(name);
			Step();
			Input.buttonsUpPending.Add(name);
			Step();
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		public static void Focus(bool focus) { Engine.SendToAll("OnApplicationFocus", focus); }

		/// <summary>Sends OnDrawGizmos as the editor does; the lines land in Gizmos.Lines.</summary>
		public static void DrawGizmos()
		{
			Gizmos.Lines.Clear();
			Engine.SendToAll("OnDrawGizmos", null);
		}

		internal static void ReportException(Exception e, Object context, string where)
		{
			Errors.Add(e);
			Debug.LogError(e.GetType().Name + " in " + (context ? context.GetType().Name : "?") + "." + where + ": " + e.Message + "\n" + e.StackTrace);
		}

		public static void Reset()
		{
			Engine.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Application.platform = RuntimePlatform.Android;
			Log.Clear();
			Errors.Clear();
		}
	}
}
