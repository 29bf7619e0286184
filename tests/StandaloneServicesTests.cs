/*
 * Drives the game's service wrappers through the test Host and checks what each leaves behind: the
 * Google Play manager's achievement list, the music manager's audio sources and mixer, the events
 * held by three analytics sinks, store callbacks, purchase signature checks and the
 * cross-promotion web view. Tests that read GameManager data first call Prefabs.Register, and the
 * achievement test also loads an empty Menu scene. Several tests end with NoErrors after their
 * asserts.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The standalone service jobs: achievements, music and sounds, analytics, the iOS store bridge,
	/// the purchase signature check and the cross-promotion.
	/// </summary>
	public class StandaloneServicesTests : Host
	{
		/// <summary>The game manager prefab, in an empty Menu scene (UnlockAchievement asks the scene).</summary>
		static void MenuWithAssets()
		{
			Prefabs.Register();
			EngineHost.RegisterScene("Menu", () => { });
			EngineHost.LoadScene("Menu");
		}

		/// <summary>
		/// True once any entry in the singleton's Achievements list carries this id;
		/// ResetAchievements empties that list.
		/// </summary>
		static bool Unlocked(string id)
		{
			return SA_Singleton<GooglePlayManager>.Instance.Achievements.Any(a => a.Id == id);
		}

		[Fact]
		public void J16_AchievementsReachGooglePlay()
		{
			MenuWithAssets();

			GameManager.UnlockAchievement("Lava");
			Assert.True(Unlocked("achievement_lava"));
			// An unlock also logs a custom event to Unity Analytics, with level_index 0 in this
			// run.
			Assert.Contains("CustomEvent ACHIEVEMENTS_Lava_GET {level_index: 0}", UnityEngine.Analytics.Analytics.Events);

			// Counts up to MaxIncrementValue, then the next call unlocks.
			GameManager.instance.achievements = new[] { new GameManager.Achievement { name = "Runner", GooglePlayId = "achievement_runner", IsIncrement = true, MaxIncrementValue = 3 } };
			// The table is replaced with one incrementing entry whose maximum is 3; after calls 1
			// to 3 the count equals 3 and the entry is still locked, and only call 4 unlocks it.
			for (int i = 0; i < 3; i++)
			{
				GameManager.IncrementAchievement("Runner");
			}
			Assert.False(Unlocked("achievement_runner"));
			GameManager.IncrementAchievement("Runner");
			Assert.True(Unlocked("achievement_runner"));

			// The -1 default shows that the GPG preference was actually written, 0 by Disconnect
			// and 1 by Connect.
			GameManager.Disconnect();
			Assert.Equal(0, PlayerPrefs.GetInt("GPG", -1));
			Assert.False(GameManager.IsConnected());
			GameManager.Connect();
			Assert.Equal(1, PlayerPrefs.GetInt("GPG", -1));
			Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);

			GameManager.ResetAchievements();
			Assert.Empty(SA_Singleton<GooglePlayManager>.Instance.Achievements);
			NoErrors();
		}

		[Fact]
		public void J20_MusicAndSoundsPlayOnTheirSources()
		{
			// The menu's MusicManagerInit starts its clip in a loop.
			StartGame();
			// The same AudioSource is used for the whole test, so later asserts read its clip,
			// pitch and time directly.
			AudioSource music = MusicManager.GetMusicAudioSource();
			Assert.Same(((MusicManagerInit)UnityEngine.Object.FindObjectOfType(typeof(MusicManagerInit))).backgroundClip, music.clip);
			Assert.True(music.loop);
			Assert.True(MusicManager.IsPlay());

			// 44100 * 4 samples at 44100 Hz is a 4-second mono clip, so seeking to 1.5 s lands
			// inside it.
			AudioClip song = AudioClip.Create("song", 44100 * 4, 1, 44100, false);
			MusicManager.PlayMusic(song, true);
			Assert.Same(song, music.clip);
			Assert.True(music.loop);
			Assert.True(MusicManager.IsPlay());
			MusicManager.ChangePitch(0.5f);
			Assert.Equal(0.5f, music.pitch);
			MusicManager.ChangeTimeMusic(1.5f);
			Assert.Equal(1.5f, music.time, 3);

			// Pausing keeps the position at 1.5 s through 10 steps, while StopMusic rewinds it to
			// 0.
			MusicManager.PauseMusic(true);
			EngineHost.Step(10);
			Assert.False(MusicManager.IsPlay());
			Assert.Equal(1.5f, music.time, 3);
			MusicManager.PauseMusic(false);
			Assert.True(MusicManager.IsPlay());
			MusicManager.StopMusic();
			Assert.False(MusicManager.IsPlay());
			Assert.Equal(0f, music.time);

			// Source 0 is the music; 1 to 3 take the sounds, the first free one each time.
			AudioSource[] sources = MusicManager.Instance.gameObject.GetComponents<AudioSource>();
			Assert.Equal(4, sources.Length);
			// The first sound takes source 1, and the music source 0 is left silent.
			MusicManager.PlaySFX(SfxType.CLICK_NIGATIVE);
			Assert.True(sources[1].isPlaying);
			Assert.False(sources[2].isPlaying);
			Assert.False(sources[0].isPlaying);
			MusicManager.PlaySFX(SfxType.CLICK_NIGATIVE);
			MusicManager.PlaySFX(SfxType.CLICK_NIGATIVE);
			// Time trace: the fourth call comes at 0.1 s and the run goes on to 0.35 s. A queued
			// sound would still be playing then (0.1 to 0.4 s), so the silence shows it was
			// dropped.
			EngineHost.Run(0.1f);
			// All three busy: this sound is dropped, so nothing plays once the first three (0.3 s) end.
			MusicManager.PlaySFX(SfxType.CLICK_NIGATIVE);
			EngineHost.Run(0.25f);
			Assert.DoesNotContain(sources, s => s.isPlaying);

			float volume;
			// Muting sets the mixer parameter to -80 and unmuting sets it to 0. With the Music
			// preference at 0, MuteMusic(false) still gives -80, so the preference wins over the
			// argument.
			MusicManager.MuteMusic(true);
			Assert.True(music.outputAudioMixerGroup.audioMixer.GetFloat("MusicVolume", out volume));
			Assert.Equal(-80f, volume);
			MusicManager.MuteMusic(false);
			music.outputAudioMixerGroup.audioMixer.GetFloat("MusicVolume", out volume);
			Assert.Equal(0f, volume);
			PlayerPrefs.SetInt("Music", 0);
			MusicManager.MuteMusic(false);
			music.outputAudioMixerGroup.audioMixer.GetFloat("MusicVolume", out volume);
			Assert.Equal(-80f, volume);
			MusicManager.MuteSFX(true);
			sources[1].outputAudioMixerGroup.audioMixer.GetFloat("SFXVolume", out volume);
			Assert.Equal(-80f, volume);
			MusicManager.MuteSFX(false);
			sources[1].outputAudioMixerGroup.audioMixer.GetFloat("SFXVolume", out volume);
			Assert.Equal(0f, volume);
			NoErrors();
		}

		[Fact]
		public void J22_EventsReachEveryAnalyticsService()
		{
			// One call writes exactly one event to each of the three sinks.
			Analytics.LevelOpen(3);
			Assert.Single(GoogleAnalyticsV4.Events);
			Assert.Single(Flurry.Events);
			Assert.Single(UnityEngine.Analytics.Analytics.Events);

			// Only the 1000-coin purchase maps to a Transaction event. Flurry still counts 3: one
			// level-open event and two buy events.
			Analytics.ShopCoinsBuy(1000);
			Analytics.ShopCoinsBuy(200);
			Assert.Equal(new[] { "Transaction com.example.add_1k_coins 0.99 USD" }, UnityEngine.Analytics.Analytics.Events.Where(e => e.StartsWith("Transaction")));
			Assert.Equal(3, Flurry.Events.Count);
			NoErrors();
		}

		[Fact]
		public void J23_StoreKitAnswersAtOnceOffIos()
		{
			// Off iOS the callbacks run inside the call, so loaded and restored are set before the
			// asserts. They come back as empty arrays, not null.
			DalrerelStoreKit store = DalrerelStoreKit.shared;
			ProductIAP[] loaded = null;
			string[] restored = null;
			store.LoadProducts(new[] { "com.example.add_1k_coins" }, products => loaded = products);
			store.Restore(products => restored = products);
			Assert.Empty(loaded);
			Assert.Empty(restored);

			ProductIAP product = new ProductIAP(new JSONObject("{\"localizedDescription\":\"1000 coins\",\"localizedTitle\":\"Coins\",\"price\":0.99,\"productIdentifier\":\"com.example.add_1k_coins\",\"downloadable\":false,\"downloadContentLengths\":0,\"downloadContentVersion\":0,\"priceLocalized\":\"$0.99\",\"priceLanguageCode\":\"en\",\"priceCountryCode\":\"US\",\"priceCurrencySymbol\":\"$\",\"priceCurrencyCode\":\"USD\"}"));
			bool? bought = null;
			string boughtId = "";
			// The purchase fails but reports the product's id. A null product resets boughtId to
			// null.
			store.Buy(product, (success, id) => { bought = success; boughtId = id; });
			Assert.False(bought);
			Assert.Equal("com.example.add_1k_coins", boughtId);
			store.Buy(null, (success, id) => { bought = success; boughtId = id; });
			Assert.Null(boughtId);
			Assert.False(store.CanBuy("com.example.add_1k_coins"));
			NoErrors();
		}

		[Fact]
		public void J24_PurchaseSignatureIsChecked()
		{
			string purchase = "{\"orderId\":\"GPA.1234\",\"productId\":\"com.example.add_1k_coins\",\"purchaseState\":0}";
			using (RSA key = RSA.Create(2048))
			using (RSA otherKey = RSA.Create(2048))
			{
				// Signs with SHA-1 and PKCS#1 v1.5 padding and Base64-encodes the result.
				// ToXmlString(false) exports only the public parameters.
				string signature = Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(purchase), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
				string publicKey = key.ToXmlString(false);

				Assert.True(GooglePlayPurchaseGuard.Verify(purchase, signature, publicKey));
				// Altered data, a different key, an unparsable key and bad Base64 must each return
				// false; an exception would fail the test.
				Assert.False(GooglePlayPurchaseGuard.Verify(purchase.Replace("1234", "9999"), signature, publicKey));
				Assert.False(GooglePlayPurchaseGuard.Verify(purchase, signature, otherKey.ToXmlString(false)));
				Assert.False(GooglePlayPurchaseGuard.Verify(purchase, signature, "not a key"));
				Assert.False(GooglePlayPurchaseGuard.Verify(purchase, "%%not base64%%", publicKey));
			}
		}

		[Fact]
		public void J27_CrossPromoOpensWebView()
		{
			// Opening the popup logs a shown event to every analytics sink, each in that sink's
			// own format.
			CrossPromoWebView.OpenCrossPromo();

			WebViewObject view = (WebViewObject)UnityEngine.Object.FindObjectOfType(typeof(WebViewObject));
			Assert.Equal("http://melviza.net/studios/crosspromo/", view.Url);
			Assert.Contains("CROSSPROMO|POPUP|SHOWN", GoogleAnalyticsV4.Events);
			Assert.Contains("CROSSPROMO_POPUP_SHOWN", Flurry.Events);
			Assert.Contains("CustomEvent CROSSPROMO_POPUP_SHOWN {}", UnityEngine.Analytics.Analytics.Events);
		}

		[Fact]
		public void UnknownAchievementHasEmptyId()
		{
			Prefabs.Register();
			// Lookup is by achievement name. An unknown name returns an empty string and logs that
			// it was not found.
			Assert.Equal("achievement_firstlevel", GameManager.GetAchievementID("FirstLevel"));
			Assert.Equal(string.Empty, GameManager.GetAchievementID("NoSuchAchievement"));
			Assert.Contains(EngineHost.Log, line => line.Contains("Achievement NoSuchAchievement not found"));
		}

		[Fact]
		public void LevelCostOutOfRangeIsFreeWithWarning()
		{
			Prefabs.Register();
			// Levels 1 and 10 are in range (1 costs 0, 10 costs 4500), while 0 and 11 fall outside
			// it and return 0. Exactly two warnings show that in-range lookups log nothing.
			Assert.Equal(0, LevelsCost.GetLevelCost(1));
			Assert.Equal(4500, LevelsCost.GetLevelCost(10));
			Assert.Equal(0, LevelsCost.GetLevelCost(11));
			Assert.Equal(0, LevelsCost.GetLevelCost(0));
			Assert.Equal(2, EngineHost.Log.Count(line => line == "Warning: [LevelCost] Invalid level index"));
		}
	}
}
