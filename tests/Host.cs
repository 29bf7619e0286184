using System;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Every test starts from a fresh engine, empty prefs and empty service records; tests that
	/// play start the example's game, so no scene is laid out twice.
	/// </summary>
	public abstract class Host : IDisposable
	{
		protected Host()
		{
			EngineHost.Reset();
			EngineHost.Echo = false;
			// The daily bonus asks a fixed outside URL: point it at a closed port here unless a test
			// starts the time server stand-in.
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");
			UnityEngine.Analytics.Analytics.Events.Clear();
			GoogleAnalyticsV4.Events.Clear();
			GoogleAnalyticsV4.Screens.Clear();
			Flurry.Events.Clear();
			AdsManager.VideoLoaded = false;
			AdsManager.InterstitialsShown.Clear();
			Store.AnswerPaid = false;
			Store.OwnedProducts.Clear();
			SPShareUtility.ShareCount = 0;
			LocalizationText.IsInit = false;
			LocalizationText._content.Clear();
			LocalizationText._language = LanguagesList.US;
		}

		/// <summary>The menu, with its first frame run.</summary>
		protected static void StartGame(RuntimePlatform platform = RuntimePlatform.Android)
		{
			Game.Start(platform);
		}

		protected static void Click(string button)
		{
			Assert.True(Game.Click(button), "no button " + button + " on screen");
			EngineHost.Step();
		}

		protected static void NoErrors()
		{
			Assert.Empty(EngineHost.Errors);
			Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error:"));
		}

		public void Dispose()
		{
			EngineHost.Reset();
		}
	}
}
