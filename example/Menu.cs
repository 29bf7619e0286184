/*
 * Builds the menu scene. It creates a camera, the GUI root with its GUIManager and its controller
 * row, the level map 40 units to the right, the loading screen at the scene root, and hidden
 * windows for unlocking, double rewards, characters, credits, quests and daily bonuses. Buttons
 * send their click method either to the object holding the logic or to an Opener, whose window and
 * from fields are set here. Objects that get a controller are briefly switched off while it is
 * attached and restored afterwards, so each window keeps its visible state.
 */
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The Menu scene, laid out the way the game's scripts read it: the GUI with its windows, the
	/// loading screen kept across the load, the level map, the daily bonus, the characters, the
	/// credits and the small services.
	/// </summary>
	public static class Menu
	{
		public static void Build()
		{
			Camera camera = Add<Camera>(Obj("MenuCamera", null, 0, 0));
			camera.tag = "MainCamera";
			// Obj placed the camera at z 0, so it is then pulled back to z -10.
			camera.transform.localPosition = new Vector3(0, 0, -10);

			GameObject gui = Obj("GUI");
			gui.tag = "GUI";
			Transform g = gui.transform;
			GUIManager manager = Add<GUIManager>(gui);
			manager.CoinsCouns_MainScreen = Text("CoinsText", g, "0", 8, 5);
			manager.DarkBackground = Sprite("DarkBackground", g).gameObject;
			manager.DarkBackground.SetActive(false);

			// The level map is a screen of its own, more than 30 units from the menu's buttons, so
			// only the screen the camera shows takes the controller's input.
			GameObject levelsRoot = Obj("SelectLevel", null, 40, 0);
			// Levels sits on the map root, which is the click target for every level button and
			// for both unlock buttons.
			Levels levels = Add<Levels>(levelsRoot);
			levels.CurrentZone = Zones.Hell;
			levels.temporarySaver = Prefabs.Saver;
			levels.HellButtons = Obj("LevelSelect", levelsRoot.transform);
			List<tk2dUIItem> levelButtons = new List<tk2dUIItem>();
			for (int i = 1; i <= 10; i++)
			{
				// Buttons are named "1" to "10", five per row. x = (i - 1) % 5 * 3 - 6 gives -6,
				// -3, 0, 3, 6. y = 2 - (i - 1) / 5 * 3 uses integer division, so levels 1 to 5 sit
				// at y 2 and 6 to 10 at y -1; level 7 lands at (-3, -1).
				tk2dUIItem button = Button(i.ToString(), levels.HellButtons.transform, levelsRoot, "LoadLevel", (i - 1) % 5 * 3 - 6, 2 - (i - 1) / 5 * 3);
				Transform b = button.transform;
				GameObject stars = Obj("Stars", b);
				for (int s = 0; s < 3; s++)
				{
					Sprite("Star" + s, stars.transform, s - 1, 0.8f);
				}
				// The percent text exists but starts hidden. Only level 1 gets the TapHereHint.
				Text("Percent", b, "0%").gameObject.SetActive(false);
				Text("Number", b, i.ToString());
				Sprite("Lock", b);
				if (i == 1)
				{
					Sprite("TapHereHint", b, 0, 1.5f);
				}
				levelButtons.Add(button);
			}
			Text("ZoneTitle", levels.HellButtons.transform, "HELL", 0, 5);
			Sprite("ZoneFrame", levels.HellButtons.transform);
			// Two controller rows as laid out: row 0 the bottom one (levels 6-10), row 1 the top one,
			// selected first.
			levels.HellButtons.SetActive(false);
			// Switched off while the controller is added and its rows filled, then turned back on.
			// The rows assign Items outright, where Build.Controller appends to the existing list.
			tvOSController map = Add<tvOSController>(levels.HellButtons);
			map.Layers.Add(new Row { Items = levelButtons.GetRange(5, 5) });
			map.Layers.Add(new Row { Items = levelButtons.GetRange(0, 5) });
			map.defaultSelectedLayer = 1;
			// Left disabled when built, unlike the controllers Build.Controller attaches, which
			// keep their default enabled state.
			map.enabled = false;
			levels.HellButtons.SetActive(true);
			manager.levels = levels.HellButtons;

			// The unlock window hangs under the map root, so it sits with the map screen.
			GameObject unlock = Obj("UnlockLevelWindow", levelsRoot.transform, 0, 0, false);
			Text("UnlockText", unlock.transform);
			Controller(unlock, null,
				Button("UnlockYesButton", unlock.transform, levelsRoot, "CheckAvailableUnlockingLevel", -2, -2),
				Button("UnlockNoButton", unlock.transform, levelsRoot, "CloseUnlockWindow", 2, -2));
			manager.UnlockLevelWindow = unlock;

			GameObject doubled = Obj("DoubleRewardWindow", g, 0, 0, false);
			Text("DoubleRewardText", doubled.transform, "Your reward is doubled!");
			Controller(doubled, null, Button("DoubleRewardOkButton", doubled.transform, gui, "CloseDoubleRewardWindow", 0, -2));
			manager.DoubleRewardWindow = doubled;

			// Built at the scene root rather than under the GUI, and listing its own root as the
			// object to keep. The transition and Loading objects the GUIManager holds live under
			// it.
			GameObject loadingRoot = Obj("LoadingScreen");
			LoadingScreen loading = Add<LoadingScreen>(loadingRoot);
			loading.parent = loadingRoot;
			loading.Levels = levelsRoot;
			loading.dontDestroyObjects = new[] { loadingRoot };
			manager.transition = Sprite("Transition", loadingRoot.transform, -130, 0).gameObject;
			Sprite("MenuCover", loadingRoot.transform);
			manager.LoadingScreen = Obj("Loading", loadingRoot.transform, 0, 0, false);
			Text("LoadingText", manager.LoadingScreen.transform, "LOADING...");

			GameObject customizationWindow = Obj("CustomizationWindow", g, 0, 0, false);
			BuildCustomization(customizationWindow);

			GameObject credits = Obj("CreditsWindow", g, 0, 0, false);
			BuildCredits(credits);

			// The returned quests component is not stored. The DailyQuestButton below sends
			// ShowDailyQuestsWindow to the GUI object.
			DailyQuests(g);

			// MapOpener's window is the map and its from is the GUI; MainOpener swaps the two, and
			// the map's Back button sends Go to it. The customize and credits openers set only
			// window.
			Opener toMap = Add<Opener>(Obj("MapOpener", g));
			toMap.window = levels.HellButtons;
			toMap.from = gui;
			Opener toMain = Add<Opener>(Obj("MainOpener", g));
			toMain.window = gui;
			toMain.from = levels.HellButtons;
			map.BackButton = Button("BackButton", levelsRoot.transform, toMain.gameObject, "Go", -8, 5);
			Opener customize = Add<Opener>(Obj("CustomizeOpener", g));
			customize.window = customizationWindow;
			Opener showCredits = Add<Opener>(Obj("CreditsOpener", g));
			showCredits.window = credits;
			// The close button sits inside the credits window and sends Close to the credits
			// opener.
			Button("CloseCreditsButton", credits.transform, showCredits.gameObject, "Close", 6, 4);

			GameObject social = Obj("SocialManager");
			Add<SocialManager>(social);

			tk2dUIItem questButton = Button("DailyQuestButton", g, gui, "ShowDailyQuestsWindow", -8, 5);
			DailyController daily = Add<DailyController>(Obj("DailyController"));
			// The badge is a child of the quest button, offset (0.5, 0.5) from it.
			daily.DailyQuestWarningBadge = Sprite("QuestBadge", questButton.transform, 0.5f, 0.5f).gameObject;
			// Two bonus windows are built; the _wo_ads one has no double-bonus button.
			daily.DailyBonusWindow = DailyBonusWindow("DailyBonusWindow", g);
			daily.DailyBonusWindow_wo_ads = DailyBonusWindow("DailyBonusWindow_wo_ads", g);

			// The GUI root is active, so Controller switches it off briefly and back on. The row
			// order is shop, customize, credits, share, quests, map. The quest button sits at top
			// left (-8, 5); the rest run along y -4 from x -6 to 6.
			Controller(gui, null,
				Button("ShopButton", g, gui, "ShowShopWindow", -6, -4),
				Button("CustomizeButton", g, customize.gameObject, "Open", -3, -4),
				Button("CreditsButton", g, showCredits.gameObject, "Open", 0, -4),
				Button("ShareButton", g, social, "Sharing_internal", 3, -4),
				questButton,
				Button("MapButton", g, toMap.gameObject, "Go", 6, -4));

			// Built at the scene root here, while the game scene parents its copy to the GUI.
			UnlockingCharacters unlocking = Add<UnlockingCharacters>(Obj("UnlockingCharacters"));
			unlocking.infobar = Obj("CharacterInfoBar", unlocking.transform, 0, 10);
			Text("CharacterInfoText", unlocking.infobar.transform, "New character unlocked!");

			Add<Steam>(Obj("Steam"));
			Add<FPSMeter>(Obj("FPSMeter"));
			Add<Languages>(Obj("Languages"));
			GameObject logo = Sprite("Logo", null, 0, 3).gameObject;
			Add<BeatLogo>(logo);
			// A 4-second, 140 bpm clip from Build.Beat: 176400 samples, a little over nine beats
			// of 18900 samples.
			Add<MusicManagerInit>(Obj("MusicManagerInit")).backgroundClip = Beat("Menu", 4, 140);
		}

		/// <summary>The character carousel: child 0 holds the slots as its child 2.</summary>
		static void BuildCustomization(GameObject window)
		{
			// Child order matters. Panel must stay the window's first child, and title, frame and
			// CustomPivot are Panel's children 0, 1 and 2. Inserting an object before either
			// shifts those indices.
			Transform w = window.transform;
			CustomizationGUI gui = Add<CustomizationGUI>(window);
			GameObject panel = Obj("Panel", w);
			Text("CustomizationTitle", panel.transform, "CHARACTERS");
			Sprite("Frame", panel.transform);
			gui.CustomPivot = Obj("CustomPivot", panel.transform).transform;
			gui.parts_male = Prefabs.MaleParts;
			gui.parts_female = Prefabs.FemaleParts;
			gui.CustomCharacter_male = Prefabs.MaleCustom;
			gui.CustomCharacter_female = Prefabs.FemaleCustom;
			gui.LeftButton = Button("LeftButton", w, window, "MoveToLeft", -6, 0).gameObject;
			gui.RightButton = Button("RightButton", w, window, "MoveToRight", 6, 0).gameObject;
			// Buy and Select share the spot (0, -3). The price text hangs under the buy button.
			gui.buyButton = Button("BuyButton", w, window, "Buy", 0, -3).gameObject;
			GameObject price = Obj("Price", gui.buyButton.transform);
			Text("PriceText", price.transform, "0");
			gui.selectButton = Button("SelectButton", w, window, "SelectCharacter", 0, -3).gameObject;
			gui.appleTvButton = Button("AppleTVButton", w, window, "ClickButtonForAppleTV", 0, -5).gameObject;
			Button("CloseCustomizationButton", w, window, "CloseCustomizationWindow", 6, 4);
		}

		static void BuildCredits(GameObject window)
		{
			// Three categories in order: developers with two lines, music with one subcategory and
			// left-aligned details, and thanks shown on one line.
			Credits credits = Add<Credits>(window);
			credits.Category.Add(new Details { CategoryName = "credits_developers", details = new List<string> { "credits_programming", "credits_art" } });
			Details music = new Details { CategoryName = "credits_music", IsHaveSubCategory = true, DetailsAnchor = Align.Left };
			music.subCategory.Add(new SubCategory { CategoryName = "credits_soundtrack", details = new List<string> { "credits_composer" } });
			credits.Category.Add(music);
			credits.Category.Add(new Details { CategoryName = "credits_thanks", InOneLine = true, details = new List<string> { "credits_players" } });
		}

		/// <summary>Five day marks, the reward text, the panel and the video-not-available note.</summary>
		static DailyBonusGUI DailyBonusWindow(string name, Transform parent)
		{
			// The root starts inactive. The dark background and the panel are its children, so
			// they show and hide with it.
			GameObject go = Obj(name, parent, 0, 0, false);
			Transform t = go.transform;
			DailyBonusGUI bonus = Add<DailyBonusGUI>(go);
			bonus.darkBackground = Sprite("BonusDarkBackground", t).gameObject;
			bonus.panel = Obj("Panel", t);
			bonus.wonText = Text("WonText", bonus.panel.transform);
			bonus.daysSprite = new tk2dSlicedSprite[5];
			for (int i = 0; i < 5; i++)
			{
				// Days sit at x -4, -2, 0, 2, 4 (i * 2 - 4). They are named Day1 to Day5 and
				// stored in daysSprite in that order.
				GameObject day = Obj("Day" + (i + 1), bonus.panel.transform, i * 2 - 4, 1);
				Add<MeshRenderer>(day);
				bonus.daysSprite[i] = Add<tk2dSlicedSprite>(day);
			}
			// "DailyBonusWindow_wo_ads" gives the suffix NoAds. Its buttons become
			// CollectBonusButtonNoAds and BonusVideoOkButtonNoAds, kept apart from the other
			// window's buttons for Game.Click. The video window object has the same name in both.
			string suffix = name.EndsWith("_wo_ads") ? "NoAds" : "";
			Button("CollectBonusButton" + suffix, bonus.panel.transform, go, "CloseWindow", 0, -2);
			if (suffix.Length == 0)
			{
				Button("DoubleBonusButton", bonus.panel.transform, go, "ShowRewardedAd", 3, -2);
			}
			bonus.VideoNotAvailableWindow = Obj("BonusVideoNotAvailableWindow", t, 0, 0, false);
			Button("BonusVideoOkButton" + suffix, bonus.VideoNotAvailableWindow.transform, go, "HideVideoNotAvaliable");
			return bonus;
		}
	}
}
