using UnityEngine;

namespace Example
{
	/// <summary>Registers the scenes and prefabs, starts at the Menu, and taps buttons by name.</summary>
	public static class Game
	{
		public static void Register()
		{
			Prefabs.Register();
			EngineHost.RegisterScene("Menu", Menu.Build);
			EngineHost.RegisterScene("LoaderLevel", Level.Build);
			Level.Register();
		}

		public static void Start(RuntimePlatform platform)
		{
			EngineHost.Platform = platform;
			Register();
			EngineHost.LoadScene("Menu");
			EngineHost.Step();
		}

		/// <summary>Clicks the first button on screen with that name, as a tap on it would.</summary>
		public static bool Click(string name)
		{
			foreach (tk2dUIItem item in (tk2dUIItem[])Object.FindObjectsOfType(typeof(tk2dUIItem)))
			{
				if (item.name == name)
				{
					item.SimulateClick();
					return true;
				}
			}
			return false;
		}
	}
}
