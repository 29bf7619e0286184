/*
 * Drives the game from text: Main picks the platform from the first argument, starts the game
 * through Game.Start, then reads standard input line by line, handing each command to Run and
 * printing Status after it. Run maps each command word onto EngineHost input calls and frame
 * steps, and Status builds a one-line summary by searching the live scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// The start: does the engine's part. Registers the scenes and prefabs, loads the Menu, then
	/// plays the commands read on standard input, one a line, printing a status line after each.
	/// The first argument is the platform (default Android).
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// With no argument the platform is Android; otherwise the name is parsed
			// case-insensitively, so "iphoneplayer" gives IPhonePlayer, and an unknown name throws
			// before the game starts.
			RuntimePlatform platform = RuntimePlatform.Android;
			if (args.Length > 0)
			{
				platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0], true);
			}
			Game.Start(platform);
			Console.WriteLine(Status());

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				// Blank lines and lines starting with # are skipped without an echo or a status
				// line.
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				Console.WriteLine("> " + line);
				if (!Run(line))
				{
					break;
				}
				Console.WriteLine(Status());
			}
		}

		/// <summary>Plays one command; false for quit.</summary>
		public static bool Run(string line)
		{
			// Main passes only trimmed, non-empty lines, so words[0] exists; words after the
			// second are read only by axis.
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string argument = words.Length > 1 ? words[1] : null;
			switch (words[0].ToLowerInvariant())
			{
				case "tap":
					if (argument == null)
					{
						EngineHost.Tap();
					}
					else if (!Game.Click(argument))
					{
						Console.WriteLine("no button '" + argument + "' on screen");
					}
					EngineHost.Step();
					break;
				case "hold":
					EngineHost.Press();
					EngineHost.Run(Seconds(argument));
					EngineHost.Release();
					EngineHost.Step();
					break;
				// wait only advances time; unlike tap, hold, axis and focus it adds no Step.
				case "wait":
					EngineHost.Run(Seconds(argument));
					break;
				case "press":
					EngineHost.Button(argument);
					break;
				case "axis":
					// axis needs a third word; the value is parsed with the invariant culture, so
					// "0.5" works in any locale.
					EngineHost.SetAxis(argument, float.Parse(words[2], CultureInfo.InvariantCulture));
					EngineHost.Step();
					break;
				case "focus":
					// Any argument other than "off", or none at all, turns focus on.
					EngineHost.Focus(argument != "off");
					EngineHost.Step();
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("commands: tap [button], hold <s>, wait <s>, press <button>, axis <name> <value>, focus on|off, quit");
					break;
			}
			return true;
		}

		static float Seconds(string text)
		{
			return text == null ? 1f : float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Scene, saved coins and open windows; on the menu the first levels of the map; in a level
		/// the player, the progress and, once finished, the stars.
		/// </summary>
		public static string Status()
		{
			List<string> windows = new List<string>();
			foreach (Transform t in (Transform[])GameObject.FindObjectsOfType(typeof(Transform)))
			{
				// Listed windows are named with Window, active themselves and placed right of x =
				// -500, so one moved far left is left out.
				if (t.name.Contains("Window") && t.gameObject.activeSelf && t.position.x > -500)
				{
					windows.Add(t.name);
				}
			}
			string status = "[" + SceneManager.GetActiveScene().name + "] coins " + PlayerPrefsSerializer.Load<int>("Coins") + " | windows: " + (windows.Count > 0 ? string.Join(", ", windows) : "none");
			GameObject map = GameObject.Find("LevelSelect");
			if (map != null)
			{
				status += " | map:";
				for (int i = 0; i < 3; i++)
				{
					Transform button = map.transform.GetChild(i);
					int stars = PlayerPrefsSerializer.Load<int>("Level" + (i + 1));
					// A map button reads locked when its fourth child is active, else the stars
					// saved under Level1 to Level3 when its first child is active, else its second
					// child's text.
					status += " " + button.name + " " + (button.GetChild(3).gameObject.activeSelf ? "locked" : button.GetChild(0).gameObject.activeSelf ? stars + " stars" : button.GetChild(1).GetComponent<tk2dTextMesh>().text);
				}
			}
			GameObject player = GameObject.FindWithTag("Player");
			if (player != null && LevelManager.IsInited)
			{
				PlayerController controller = player.GetComponent<PlayerController>();
				GameObject bar = GameObject.FindWithTag("ProgressBar");
				status += string.Format(CultureInfo.InvariantCulture, " | player x {0:F1} y {1:F1} {2} coins {3} attempt {4}", player.transform.position.x, player.transform.position.y, controller.IsGame ? "running" : "stopped", controller.CurrentCoins, controller.temporarySaver.attempt);
				if (bar != null)
				{
					// Progress counts as 0 while the bar has no procentText, else its progress
					// rounded to a whole number.
					status += " progress " + Mathf.RoundToInt(bar.GetComponent<ProgressBar>().procentText != null ? bar.GetComponent<ProgressBar>().progress : 0) + "%";
				}
				GameObject finish = GameObject.Find("FinishWindow");
				if (finish != null)
				{
					int stars = 0;
					foreach (string star in new[] { "LeftStar", "CenterStar", "RightStar" })
					{
						// Each of the three stars adds one when its sprite is GoldenStar, so the
						// count runs 0 to 3.
						stars += GameObject.Find(star).GetComponent<tk2dSprite>().CurrentSpriteName == "GoldenStar" ? 1 : 0;
					}
					status += " | stars " + stars;
				}
			}
			return status;
		}
	}
}
