/*
 * Drives the Menu scene through the Host test base. Each fact saves values with
 * PlayerPrefsSerializer, calls StartGame, then acts with Click, stick axes, buttons or simulated
 * time, and asserts on scene objects, saved values, the log and recorded analytics events. Small
 * static helpers read coins and text meshes, search the log, decode a level button's state from
 * its child objects, and give a one-frame stick push. Values saved before StartGame are the ones
 * the menu reads at launch, and EngineHost.Run waits separate steps whose effects only appear
 * after a delay. Every fact ends with NoErrors.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The menu's jobs: launch, level map, unlocking and opening levels, shop, characters, sharing,
	/// credits and controller navigation, each played from the Menu scene with taps and input.
	/// </summary>
	public class MenuTests : Host
	{
		/// <summary>
		/// Reads the coin count from saved data, not from the screen, so tests can compare it with
		/// CoinsText.
		/// </summary>
		static int Coins()
		{
			return PlayerPrefsSerializer.Load<int>("Coins");
		}

		static string TextOf(string name)
		{
			// GameObject.Find matches only active objects, so the named text must be showing or
			// the GetComponent call fails.
			return GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
		}

		static bool Logged(string text)
		{
			// Matches a substring of any log line, so a prefix such as "[GooglePlayManager]
			// Loaded" is enough.
			return EngineHost.Log.Any(line => line.Contains(text));
		}

		/// <summary>A level button as the player sees it: "locked", "N stars" and its percent, if shown.</summary>
		static string MapButton(int level)
		{
			// The level buttons are the children of the levels object in order, so level N is
			// child N - 1.
			Transform button = GUIManager.instance.levels.transform.GetChild(level - 1);
			// An active child 3 marks the level as locked, and then nothing else on the button is
			// read.
			if (button.GetChild(3).gameObject.activeSelf)
			{
				return "locked";
			}
			// Child 1 holds the percent text and counts only while active; otherwise the text part
			// is empty.
			string shown = button.GetChild(1).gameObject.activeSelf ? button.GetChild(1).GetComponent<tk2dTextMesh>().text : "";
			if (button.GetChild(0).gameObject.activeSelf)
			{
				// Child 0 holds the star sprites, and only those showing the golden sprite are
				// counted as earned.
				int gold = button.GetChild(0).GetComponentsInChildren<tk2dSprite>().Count(s => s.CurrentSpriteName == "GoldenStar_small");
				// With two golden stars and no percent, this gives "2 stars " and Trim makes it "2
				// stars".
				return (gold + " stars " + shown).Trim();
			}
			return shown;
		}

		/// <summary>Moves a stick past the threshold for one frame, then lets it go.</summary>
		static void Stick(string axis, float value)
		{
			EngineHost.SetAxis(axis, value);
			EngineHost.Step();
			// The axis goes back to 0 for a frame, so consecutive calls in the tests read as
			// separate pushes.
			EngineHost.SetAxis(axis, 0);
			EngineHost.Step();
		}

		static tvOSController ControllerOf(GameObject go)
		{
			return go.GetComponent<tvOSController>();
		}

		// ---------------------------------------------------------------- J1 launch

		[Fact]
		public void J1_LaunchShowsCoinsAndConnectsToGooglePlay()
		{
			// Saved before StartGame so the menu shows this value on launch.
			PlayerPrefsSerializer.Save("Coins", 1234);
			StartGame();

			Assert.Equal("1234", TextOf("CoinsText"));
			// At 2.9 seconds there is no connection yet, and after 0.2 more there is one, so the
			// auto-connect falls between 2.9 and 3.1 seconds after launch.
			EngineHost.Run(2.9f);
			Assert.False(Logged("Connected as the local player"));
			EngineHost.Run(0.2f);
			Assert.True(GameManager.IsConnected());
			// A successful connection saves GPG as 1; the -1 default would show that the key was
			// never written.
			Assert.Equal(1, PlayerPrefs.GetInt("GPG", -1));
			Assert.True(Logged("[GooglePlayManager] Loaded"));
			NoErrors();
		}

		[Fact]
		public void DisconnectSkipsTheAutoConnectOnTheNextMenu()
		{
			StartGame();
			// Waits past the auto-connect so there is a connection to drop.
			EngineHost.Run(3.1f);
			GameManager.Disconnect();

			EngineHost.LoadScene("Menu");
			EngineHost.Run(4);
			// Exactly one connect line means reloading Menu and waiting 4 seconds did not connect
			// a second time.
			Assert.Equal(1, EngineHost.Log.Count(line => line.Contains("Connected as the local player")));
			Assert.False(GameManager.IsConnected());
			NoErrors();
		}

		// ---------------------------------------------------------------- J2 level map

		[Fact]
		public void J2_LevelMapShowsLocksProgressAndStars()
		{
			// Level1 has full progress and 2 stars; Level2 and Level3 only have progress; Level4
			// has no key at all.
			PlayerPrefsSerializer.Save("Level1Progress", 100f);
			PlayerPrefsSerializer.Save("Level1", 2);
			PlayerPrefsSerializer.Save("Level2Progress", 45.4f);
			PlayerPrefsSerializer.Save("Level3Progress", 0f);
			StartGame();

			Assert.Equal("2 stars", MapButton(1));
			Assert.Equal("45%", MapButton(2));
			// A Progress key set to 0 still unlocks the level and shows "0%", while Level4, with
			// no key, is locked.
			Assert.Equal("0%", MapButton(3));
			Assert.Equal("locked", MapButton(4));
			// A played first level hides the "tap here" hint.
			Assert.Null(GameObject.Find("TapHereHint"));
			NoErrors();
		}

		// ---------------------------------------------------------------- J3 unlock a level

		[Fact]
		public void J3_UnlockALevelWithCoins()
		{
			PlayerPrefsSerializer.Save("Coins", 500);
			StartGame();

			// Tapping a locked level opens the unlock question instead of loading it.
			Click("2");
			GameObject window = GUIManager.instance.UnlockLevelWindow;
			Assert.True(window.activeSelf);
			Assert.Equal("UNLOCK THE 2 LEVEL FOR 500 COINS?", TextOf("UnlockText"));
			Click("UnlockYesButton");

			Assert.False(window.activeSelf);
			Assert.True(PlayerPrefs.HasKey("Level2Progress"));
			// The price is exactly the 500 saved coins, so the balance drops to 0 and the label
			// follows.
			Assert.Equal(0, Coins());
			Assert.Equal("0", TextOf("CoinsText"));
			Assert.Equal("0%", MapButton(2));
			Assert.Contains("CustomEvent LEVEL_2_UNLOCK {}", UnityEngine.Analytics.Analytics.Events);
			NoErrors();
		}

		[Fact]
		public void TooFewCoinsToUnlockALevelOpenTheShop()
		{
			PlayerPrefsSerializer.Save("Coins", 999);
			StartGame();

			Click("3");
			// With too few coins the Yes button is tinted red at 0.75 alpha before it is tapped.
			Assert.Equal(new Color(1, 0, 0, 0.75f), GameObject.Find("UnlockYesButton").GetComponent<tk2dSlicedSprite>().color);
			Click("UnlockYesButton");

			Assert.False(GUIManager.instance.UnlockLevelWindow.activeSelf);
			Assert.True(Shop.instance.window.activeSelf);
			// Yes without enough coins closes the question and opens the shop, leaving the key,
			// the coins and the lock as they were.
			Assert.False(PlayerPrefs.HasKey("Level3Progress"));
			Assert.Equal(999, Coins());
			Assert.Equal("locked", MapButton(3));
			NoErrors();
		}

		// ---------------------------------------------------------------- J4 open a level

		[Fact]
		public void J4_OpenALevelLoadsItIntoLoaderLevel()
		{
			StartGame();
			// Stale saver values are set after launch so the asserts below can show that opening a
			// level resets the checkpoint flag and the level coins.
			Prefabs.Saver.UseCheckpoint = true;
			Prefabs.Saver.attempt = 7;
			Prefabs.Saver.CurrentCoins = 30;

			Click("1");
			Assert.True(GUIManager.instance.LoadingScreen.activeSelf);
			// The tapped button's collider is off while the loading screen shows.
			Assert.False(GameObject.Find("1").GetComponent<BoxCollider2D>().enabled);
			// One second is enough for the active scene to become LoaderLevel.
			EngineHost.Run(1);

			Assert.Equal("LoaderLevel", SceneManager.GetActiveScene().name);
			Assert.Equal(new Vector3(-19, -8, 0), GameObject.Find("1").transform.position);
			Assert.NotNull(GameObject.Find("HellBackground(Clone)"));
			Assert.Equal(Zones.Hell, Prefabs.Saver.zone);
			Assert.Equal(1, Prefabs.Saver.levelIndex);
			Assert.False(Prefabs.Saver.UseCheckpoint);
			Assert.Equal(0, Prefabs.Saver.CurrentCoins);
			Assert.Contains("CustomEvent LEVEL_1_OPEN {}", UnityEngine.Analytics.Analytics.Events);
			NoErrors();
		}

		// ---------------------------------------------------------------- J12 shop

		[Fact]
		public void J12_ShopSellsCoinsThroughTheStore()
		{
			PlayerPrefsSerializer.Save("Coins", 100);
			StartGame();

			Click("ShopButton");
			Shop shop = Shop.instance;
			Assert.True(shop.window.activeSelf);
			// The price labels are filled from the store's answers when the shop opens.
			Assert.Equal("$0.99", shop.Text_1kCoins.text);
			Assert.Equal("$14.99", shop.Text_50kCoins.text);
			Assert.Equal("NO ADS\n$1.99", shop.Text_RemoveAds.text);

			// The store answers unpaid: nothing is granted.
			Click("Buy1kButton");
			Assert.Equal(100, Coins());

			Store.AnswerPaid = true;
			Click("Buy5kButton");
			// The 5k pack adds 5000 to the 100 saved coins: 5100.
			Assert.Equal(5100, Coins());
			Assert.Equal("5100", TextOf("CoinsText"));

			Click("CloseShopButton");
			// Closing takes time, so the window is checked only after half a second.
			EngineHost.Run(0.5f);
			Assert.False(shop.window.activeSelf);
			NoErrors();
		}

		[Fact]
		public void ShopVideoRewardNeedsAVideo()
		{
			PlayerPrefsSerializer.Save("Coins", 100);
			StartGame();
			Click("ShopButton");
			Shop shop = Shop.instance;

			Click("VideoButton");
			// With no video loaded the shop shows its not-available window and grants nothing.
			Assert.True(shop.VideoNotAvailableWindow.activeSelf);
			Assert.Equal(100, Coins());

			AdsManager.VideoLoaded = true;
			Click("VideoButton");
			// A loaded video grants 200 coins: 100 becomes 300, and the reward window opens.
			Assert.Equal(300, Coins());
			Assert.Equal("300", TextOf("CoinsText"));
			Assert.True(shop.RewardWindow.activeSelf);
			NoErrors();
		}

		[Fact]
		public void PaidNoAdsAndAllCharactersAreGrantedAndRestored()
		{
			StartGame();
			Click("ShopButton");
			Store.AnswerPaid = true;

			Click("NoAdsButton");
			Click("UnlockAllButton");

			Assert.True(AdsManager.AdsDisabled);
			// Indexes 0 to 11 are checked: every MusicBoy index is granted, and FemaleCharacter 0
			// to 10 is granted while 11 is not.
			for (int i = 0; i <= 11; i++)
			{
				Assert.True(PlayerPrefsSerializer.Load<bool>("MusicBoy_" + i));
				Assert.Equal(i <= 10, PlayerPrefsSerializer.Load<bool>("FemaleCharacter_" + i));
			}
			Assert.Contains(SA_Singleton<GooglePlayManager>.Instance.Achievements, a => a.Id == "achievement_everyoneishere");
			Assert.Contains("Transaction com.example.remove_ads 1.99 USD", UnityEngine.Analytics.Analytics.Events);

			// On a new install the owned products come back with Restore.
			PlayerPrefs.DeleteAll();
			// After DeleteAll the saved grants are gone, so the asserts below show that Restore
			// wrote them again.
			Click("RestoreButton");
			Assert.True(AdsManager.AdsDisabled);
			Assert.True(PlayerPrefsSerializer.Load<bool>("FemaleCharacter_10"));
			Assert.Contains("CustomEvent SHOP_PURCHASES_RESTORE {}", UnityEngine.Analytics.Analytics.Events);
			NoErrors();
		}

		[Fact]
		public void J13_BuyALockedCharacterInTheCarousel()
		{
			PlayerPrefsSerializer.Save("Coins", 500);
			StartGame();

			Click("CustomizeButton");
			CustomizationGUI gui = CustomizationGUI.Instance;
			// The carousel has 23 slots, and at slot 0 the left arrow is hidden.
			Assert.Equal(23, gui.CustomPivot.childCount);
			Assert.False(gui.LeftButton.activeSelf);
			// Right, right, left, right moves 0, 1, 2, 1, 2, so the carousel ends on slot 2.
			Click("RightButton");
			Click("RightButton");
			Click("LeftButton");
			Click("RightButton");

			// Slot 2 is the boy's custom 1: locked, black, for 500 coins.
			SelectableCharacter slot = gui.CustomPivot.GetChild(2).GetComponent<SelectableCharacter>();
			Assert.Equal(Color.black, slot.shirtSprite.color);
			Assert.True(gui.buyButton.activeSelf);
			Assert.Equal("500", TextOf("PriceText"));
			Click("BuyButton");

			// The 500 price takes all 500 coins to 0.
			Assert.Equal(0, Coins());
			Assert.Equal("0", TextOf("CoinsText"));
			Assert.True(PlayerPrefsSerializer.Load<bool>("MusicBoy_1"));
			// Buying also selects the character: the type and custom index are saved, the slot is
			// recoloured and shows the select icon, and the buy button hides.
			Assert.Equal(CharactersName.MusicBoy, PlayerPrefsSerializer.Load<CharactersName>("CharacterType"));
			Assert.Equal(1, PlayerPrefsSerializer.Load<int>("Custom"));
			Assert.NotEqual(Color.black, slot.shirtSprite.color);
			Assert.True(slot.selectIcon.activeSelf);
			Assert.False(gui.buyButton.activeSelf);
			NoErrors();
		}

		[Fact]
		public void TooFewCoinsForACharacterOpenTheShop()
		{
			PlayerPrefsSerializer.Save("Coins", 499);
			StartGame();
			Click("CustomizeButton");
			Click("RightButton");
			Click("RightButton");

			// Two right moves reach the same 500-coin slot, and 499 coins, one short, turns the
			// buy button red.
			Assert.Equal(Color.red, GameObject.Find("BuyButton").GetComponent<tk2dSlicedSprite>().color);
			Click("BuyButton");

			Assert.True(Shop.instance.window.activeSelf);
			Assert.Equal(499, Coins());
			// The shop opens instead, and neither the coins nor the ownership key change.
			Assert.False(PlayerPrefsSerializer.Load<bool>("MusicBoy_1"));
			NoErrors();
		}

		[Fact]
		public void SelectedCharacterIsDressedInTheLevel()
		{
			PlayerPrefsSerializer.Save("FemaleCharacter_1", true);
			StartGame();
			Click("CustomizeButton");
			// Three right moves reach slot 3, the female character's custom 1, owned through the
			// key saved before launch.
			for (int i = 0; i < 3; i++)
			{
				Click("RightButton");
			}
			Click("SelectButton");
			Assert.Equal(CharactersName.FemaleCharacter, PlayerPrefsSerializer.Load<CharactersName>("CharacterType"));
			Assert.Equal(1, PlayerPrefsSerializer.Load<int>("Custom"));

			Click("CloseCustomizationButton");
			Click("1");
			EngineHost.Run(1);

			// The clothes colours of the texture become the custom's; transparent pixels stay.
			CustomCharacter custom = Prefabs.FemaleParts.customs[1];
			Texture2D texture = (Texture2D)Prefabs.FemaleMaterial.GetTexture("_MainTex");
			// Pixels (0,0) and (2,0) of the recoloured texture take the custom's shirt and skirt
			// colours.
			Assert.Equal(custom.shirtColor, texture.GetPixel(0, 0));
			Assert.Equal(custom.skirtColor, texture.GetPixel(2, 0));
			Assert.Equal(Color.clear, texture.GetPixel(0, 3));
			CharacterSettings settings = CharacterSettings.Instance;
			Assert.Equal("YellowHair", settings.currentCharacterPart.name);
			// The hair part is placed under the settings' anchor.
			Assert.Same(settings.anchor, settings.currentCharacterPart.part.transform.parent);
			NoErrors();
		}

		// ---------------------------------------------------------------- J17 sharing

		[Fact]
		public void J17_ShareFromTheMenuSendsTheScreenshot()
		{
			PlayerPrefsSerializer.Save("Coins", 300);
			StartGame();

			Click("ShareButton");
			// A frame passes before the share is checked.
			EngineHost.Step();

			Assert.Equal(1, SPShareUtility.ShareCount);
			Assert.False(string.IsNullOrEmpty(SPShareUtility.LastCaption));
			// The shared image is 1920 by 1080.
			Assert.Equal(1920, SPShareUtility.LastImage.width);
			Assert.Equal(1080, SPShareUtility.LastImage.height);
			// No bonus in the menu.
			Assert.Equal(300, Coins());
			Assert.DoesNotContain(SA_Singleton<GooglePlayManager>.Instance.Achievements, a => a.Id == "achievement_sharing");
			NoErrors();
		}

		// ---------------------------------------------------------------- J19 credits

		static Transform CreditsList()
		{
			Transform window = GameObject.Find("CreditsWindow").transform;
			// Searches only the direct children of CreditsWindow for "Parent"; First throws if
			// there is none.
			return Enumerable.Range(0, window.childCount).Select(window.GetChild).First(t => t.name == "Parent");
		}

		[Fact]
		public void J19_CreditsAreLaidOutAndScrollInALoop()
		{
			StartGame();
			Click("CreditsButton");

			// Each text is recorded with its local x and y, so the order and the layout are
			// checked in one comparison.
			string[] layout = CreditsList().GetComponentsInChildren<tk2dTextMesh>()
				.Select(t => t.text + " " + t.transform.localPosition.x + " " + t.transform.localPosition.y).ToArray();
			Assert.Equal(new[]
			{
				"CREDITS_DEVELOPERS 0 0", "CREDITS_PROGRAMMING 0 -3", "CREDITS_ART 0 -5",
				"CREDITS_MUSIC 0 -10", "CREDITS_SOUNDTRACK -7 -14", "CREDITS_COMPOSER 7 -14",
				"CREDITS_THANKS 0 -18", "CREDITS_PLAYERS 0 -18"
			}, layout);

			// The list rises at 2 units a second and starts over past its 23 units.
			EngineHost.Run(11);
			// After 11 seconds at 2 units a second the list is near 22, still below 23.
			Assert.InRange(CreditsList().localPosition.y, 21, 23);
			EngineHost.Run(1);
			// One more second would take it to about 24, past 23, so it has started over near 0.
			Assert.InRange(CreditsList().localPosition.y, 0, 2);
			NoErrors();
		}

		[Fact]
		public void DraggingCreditsBelowTheStartJumpsToTheEnd()
		{
			StartGame();
			Click("CreditsButton");

			// Presses, moves the pointer down to y 400 and steps, dragging the list below its
			// start.
			EngineHost.Press();
			EngineHost.Step();
			EngineHost.MousePosition = new Vector3(960, 400, 0);
			EngineHost.Step();

			// The drag sends the list to its end at 23, compared to 3 decimals.
			Assert.Equal(23, CreditsList().localPosition.y, 3);
			EngineHost.Release();
			EngineHost.Step();
			NoErrors();
		}

		// ---------------------------------------------------------------- J21 controller

		[Fact]
		public void J21_ControllerGoesToTheMapOpensALevelAndAnswersTheUnlockWindow()
		{
			// Runs as WindowsPlayer so the controller input is used.
			StartGame(RuntimePlatform.WindowsPlayer);
			tvOSController menu = ControllerOf(GUIManager.instance.gameObject);
			tvOSController map = ControllerOf(GUIManager.instance.levels);

			// The last item of the main screen takes the camera and the controller to the map.
			for (int i = 0; i < 5; i++)
			{
				// Five right pushes reach the last item of the main screen, and Submit there moves
				// the camera to x 40 and hands control to the map.
				Stick("Horizontal", 1);
			}
			EngineHost.Button("Submit");
			Assert.Equal(40, Camera.main.transform.position.x);
			Assert.True(map.enabled);
			Assert.False(menu.enabled);
			Assert.Equal(1, map.currentLayer);

			// Row 0 is the bottom one: down from it stays, up goes back.
			Stick("Horizontal", 1);
			Stick("Vertical", -1);
			Assert.Equal(0, map.currentLayer);
			Assert.Equal(1, map.currentItem);
			Stick("Vertical", -1);
			Assert.Equal(0, map.currentLayer);
			Stick("Vertical", 1);
			Assert.Equal(1, map.currentLayer);

			// Submit on locked level 2 asks to unlock it; Yes with no coins opens the shop.
			EngineHost.Button("Submit");
			GameObject unlock = GUIManager.instance.UnlockLevelWindow;
			Assert.True(unlock.activeSelf);
			Assert.Equal("2", unlock.name);
			EngineHost.Run(1);
			// Right then left after one second leaves Yes chosen, and Submit with no coins opens
			// the shop without ads.
			Stick("Horizontal", 1);
			Stick("Horizontal", -1);
			EngineHost.Button("Submit");
			Assert.False(unlock.activeSelf);
			GameObject shop = Shop.instance.window_wo_ads;
			Assert.True(shop.activeSelf);
			Assert.True(ControllerOf(shop).enabled);

			// Cancel clicks the shop's Back once it has grown, back to the map; Cancel there goes
			// back to the main screen.
			EngineHost.Run(1);
			EngineHost.Button("Cancel");
			EngineHost.Run(0.5f);
			Assert.False(shop.activeSelf);
			Assert.True(map.enabled);
			EngineHost.Button("Cancel");
			// Cancel on the map puts the camera back at x 0 and control back on the main screen.
			Assert.Equal(0, Camera.main.transform.position.x);
			Assert.True(menu.enabled);
			Assert.False(map.enabled);

			// Again to the map: Submit on level 1 opens it.
			EngineHost.Button("Submit");
			Stick("Horizontal", -1);
			EngineHost.Button("Submit");
			EngineHost.Run(1);
			Assert.Equal("LoaderLevel", SceneManager.GetActiveScene().name);
			Assert.Equal(1, Prefabs.Saver.levelIndex);
			NoErrors();
		}

		[Fact]
		public void ControllerSkipsInactiveItemsAndStaysWhenNoneIsLeft()
		{
			StartGame();
			tvOSController menu = ControllerOf(GUIManager.instance.gameObject);
			// Hiding these three buttons leaves index 1 and everything past 3 inactive.
			GameObject.Find("CustomizeButton").SetActive(false);
			GameObject.Find("DailyQuestButton").SetActive(false);
			GameObject.Find("MapButton").SetActive(false);

			Stick("Horizontal", 1);
			// Right from item 0 skips inactive item 1 and lands on 2, then on 3; past that nothing
			// is active, so it stays at 3.
			Assert.Equal(2, menu.currentItem);
			Stick("Horizontal", 1);
			Assert.Equal(3, menu.currentItem);
			Stick("Horizontal", 1);
			Assert.Equal(3, menu.currentItem);
			Stick("Horizontal", -1);
			Stick("Horizontal", -1);
			// Left twice goes 3 to 2, then skips 1 to 0.
			Assert.Equal(0, menu.currentItem);
			NoErrors();
		}
	}
}
