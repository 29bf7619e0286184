/*
 * Exercises game services outside the Menu scene: localisation lookups and keyed text meshes,
 * PlayerPrefsSerializer round trips and defaults, texture recolouring, the desktop Steam check,
 * the FPS meter, grid gizmos, the level file list and the ButtonController delay. Most facts build
 * their own GameObjects, advance frames or time with EngineHost, and assert on saved values, the
 * log, drawn labels or gizmo lines.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The standalone data and desktop jobs: language, saved data, texture recolouring, Steam, the
	/// FPS meter, the grid, the level folder and the button delay.
	/// </summary>
	public class StandaloneDataTests : Host
	{
		[Fact]
		public void J18_LanguageTextsKeyedMeshes()
		{
			Assert.Equal("TAP TO START", LocalizationText.GetText("TAPTOSTART", "fallback"));
			// An unknown key and a null key both give back the fallback.
			Assert.Equal("fallback", LocalizationText.GetText("noSuchKey", "fallback"));
			Assert.Equal("fallback", LocalizationText.GetText(null, "fallback"));

			tk2dTextMesh keyed = new GameObject("NoAdsText").AddComponent<tk2dTextMesh>();
			keyed.key = "noADS";
			tk2dTextMesh missing = new GameObject("MissingText").AddComponent<tk2dTextMesh>();
			missing.key = "notInFile";
			tk2dTextMesh plain = new GameObject("PlainText").AddComponent<tk2dTextMesh>();
			plain.text = "12";

			// Only US ships: the choice is saved and the US text is used.
			Settings.SetLocale(LanguagesList.RU);
			Assert.Equal("RU", PlayerPrefs.GetString(Localization.LanguageKey));
			Assert.True(LocalizationText.IsInit);
			Assert.Equal("NO ADS", keyed.text);
			// A key missing from the language file shows as the key in capitals, and a mesh with
			// no key keeps its own text.
			Assert.Equal("NOTINFILE", missing.text);
			Assert.Equal("12", plain.text);
			NoErrors();
		}

		static void RoundTrip<T>(T value)
		{
			// Checks the PlayerPrefs path and the Encode and Decode pair separately.
			PlayerPrefsSerializer.Save("Value", value);
			Assert.Equal(value, PlayerPrefsSerializer.Load<T>("Value"));
			Assert.Equal(value, PlayerPrefsSerializer.Decode<T>(PlayerPrefsSerializer.Encode(value)));
		}

		[Fact]
		public void J25_SavedDataRoundTrips()
		{
			RoundTrip(1250);
			RoundTrip(37.5f);
			RoundTrip(true);
			RoundTrip(CharactersName.FemaleCharacter);
			RoundTrip(new DateTime(2024, 2, 29, 23, 59, 1));
			RoundTrip(new[] { true, false, true });

			// Missing keys give 0 for int and float and null for an array.
			Assert.Equal(0, PlayerPrefsSerializer.Load<int>("Coins"));
			Assert.Equal(0f, PlayerPrefsSerializer.Load<float>("Level1Progress"));
			Assert.Null(PlayerPrefsSerializer.Load<bool[]>("Quests"));
		}

		[Fact]
		public void J26_TextureColoursAreSwapped()
		{
			Color yellow = new Color(1, 1, 0);
			Color blue = new Color(0, 0, 1);
			Texture2D source = new Texture2D(4, 1);
			Color[] pixels = { Color.red, Color.clear, Color.green, yellow };
			for (int x = 0; x < pixels.Length; x++)
			{
				source.SetPixel(x, 0, pixels[x]);
			}
			source.Apply();
			// Clear is an IN colour too, but transparent pixels are never swapped; green has no OUT.
			TileMapColors colors = new TileMapColors { IN_colors = new[] { Color.red, Color.clear, Color.green }, OUT_colors = new[] { blue, Color.white } };

			// Red, IN 0, becomes OUT 0, blue; clear is skipped as transparent; green, IN 2, has no
			// OUT 2 and stays; yellow is no IN colour.
			Texture2D changed = ChangeColors.ChangeTextureColor(source, colors);

			// A new texture is returned, and the source pixels are unchanged.
			Assert.NotSame(source, changed);
			Assert.Equal(new[] { blue, Color.clear, Color.green, yellow }, Enumerable.Range(0, 4).Select(x => changed.GetPixel(x, 0)));
			Assert.Equal(pixels, Enumerable.Range(0, 4).Select(x => source.GetPixel(x, 0)));

			// The tile map preview recolours on every frame and destroys the copy before.
			ChangeColors preview = new GameObject("Tiles").AddComponent<ChangeColors>();
			preview.tileMapMaterial = new Material();
			preview.backgroundMaterial = new Material();
			preview.tileMapTexture = source;
			preview.tileMapColors = colors;
			preview.changeBackgroundColor = false;
			preview.EditorPreviewTilemap = true;
			EngineHost.Step();
			Texture first = preview.tileMapMaterial.GetTexture("_MainTex");
			EngineHost.Step();
			// The first copy was destroyed on the next step, and a destroyed Unity object tests as
			// false.
			Assert.False(first);
			Assert.Equal(blue, ((Texture2D)preview.tileMapMaterial.GetTexture("_MainTex")).GetPixel(0, 0));
			NoErrors();
		}

		[Fact]
		public void J28_SteamReportsNotRunningOnDesktop()
		{
			EngineHost.Platform = RuntimePlatform.WindowsPlayer;
			new GameObject("Steam").AddComponent<Steam>();
			EngineHost.Step();
			// On desktop the Steam component only logs that it is not running.
			Assert.Contains("Steam don't work :(", EngineHost.Log);
		}

		[Fact]
		public void J28_FpsMeterShowsFrameRate()
		{
			FPSMeter meter = new GameObject("FPS").AddComponent<FPSMeter>();
			meter.show = true;
			EngineHost.Step(120);
			// Exactly one label is drawn, and after 120 steps it reads close to 60.
			Assert.InRange(double.Parse(Assert.Single(GUI.Labels), CultureInfo.CurrentCulture), 59.5, 60.5);
		}

		[Fact]
		public void J28_GridDrawsGridAndBeatLines()
		{
			Grid grid = new GameObject("Grid").AddComponent<Grid>();
			grid.X = 10;
			grid.Y = 5;
			grid.Distance = 2;
			grid.bpm = 60;
			grid.speed = 4;

			EngineHost.DrawGizmos();
			// 11 vertical + 6 horizontal + beat lines every 4 units across the grid, x -20 to -2: 5.
			Assert.Equal(11 + 6 + 5, Gizmos.Lines.Count);

			// With speed 0 nothing is drawn, not even the grid lines.
			grid.speed = 0;
			EngineHost.DrawGizmos();
			Assert.Empty(Gizmos.Lines);
		}

		[Fact]
		public void J28_LevelNamesComeFromTheZoneFolder()
		{
			string saved = Application.dataPath;
			string data = Path.Combine(Path.GetTempPath(), "levels-" + Guid.NewGuid().ToString("N"));
			string folder = Path.Combine(data, "Resources", "Levels", "Hell");
			Directory.CreateDirectory(folder);
			try
			{
				// The .meta file sits beside the prefabs so the test can show it is not listed as
				// a level.
				foreach (string file in new[] { "1.prefab", "2.prefab", "2.prefab.meta", "10.prefab" })
				{
					File.WriteAllText(Path.Combine(folder, file), "");
				}
				Application.dataPath = data;

				// The names are sorted ordinally, so "10" comes before "2".
				Assert.Equal(new[] { "1", "10", "2" }, LevelLoader.GetLevelNames(Zones.Hell).OrderBy(n => n, StringComparer.Ordinal));
				// The last level is 10, the highest number, not the last name in string order.
				Assert.Equal(10, LevelLoader.GetLastLevel(Zones.Hell));
			}
			finally
			{
				// The data path is restored and the folder deleted even when an assert fails.
				Application.dataPath = saved;
				Directory.Delete(data, true);
			}
		}

		[Fact]
		public void J28_ButtonDelayLastsAFifthOfASecond()
		{
			// Clears any delay left by an earlier test.
			ButtonController.delay = false;
			ButtonController.StartDelay();
			EngineHost.Run(0.1f);
			Assert.True(ButtonController.IsDelay());
			// A call within the window neither extends it nor schedules a second reset.
			ButtonController.StartDelay();
			EngineHost.Run(0.15f);
			// At 0.25 seconds after the first call the delay is over, so the second call did not
			// extend it.
			Assert.False(ButtonController.IsDelay());

			ButtonController.StartDelay();
			EngineHost.Run(0.15f);
			// A fresh start is still delayed at 0.15 seconds and is over by 0.25.
			Assert.True(ButtonController.IsDelay());
			EngineHost.Run(0.1f);
			Assert.False(ButtonController.IsDelay());
		}
	}
}
