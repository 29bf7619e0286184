/*
 * Builds the in-game scene and the prefabs it loads by path. Register hands the Hell background
 * and both level factories to EngineHost, and Build lays out the camera rig, the GUI, the loader,
 * the player and the effects. Every window starts inactive, and its buttons send their click
 * method to an object built here, most often the window itself or the GUI root. Level objects are
 * placed by subtracting RootX and RootY, mostly through small helpers, so callers give world
 * coordinates. Several components read Prefabs.Saver, and both the game-over and finish windows
 * read the pause button that Gui sets first, so the order of steps in Gui matters.
 */
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The LoaderLevel scene (level loader, camera, in-game GUI with its windows, the player and
	/// the beat effects), the Hell background and the levels Levels/Hell/1 and 2, laid out the way
	/// the game's scripts read them. A level's root sits at (-19, -8), where LevelLoader puts it,
	/// so a level object at world (x, y) is placed at (x + 19, y + 8).
	/// </summary>
	public static class Level
	{
		/// <summary>
		/// World position of a level's root. Children are placed at (x - RootX, y - RootY), so
		/// world (5, 1) becomes local (24, 9).
		/// </summary>
		const float RootX = -19, RootY = -8;

		public static void Register()
		{
			// Each path maps to a factory. Background is passed as a method group and the levels
			// are wrapped in lambdas; every invocation builds a fresh object tree.
			EngineHost.RegisterPrefab("Background/HellBackground", Background);
			EngineHost.RegisterPrefab("Levels/Hell/1", () => Level1());
			EngineHost.RegisterPrefab("Levels/Hell/2", () => Level2());
		}

		public static void Build()
		{
			// Only a named empty object. The camera that renders and carries the MainCamera tag is
			// GameCamera under the rig, and orthographicSize 7 gives a view 14 units tall.
			Obj("Main Camera");

			// The camera, the GUI and the effects all hang under this rig, so moving this object
			// moves all three together.
			GameObject rig = Obj("CameraMovement");
			CameraMovement cameraMovement = Add<CameraMovement>(rig);
			Camera camera = Add<Camera>(Obj("GameCamera", rig.transform));
			camera.tag = "MainCamera";
			camera.orthographicSize = 7;

			// The interface hangs far above the play field, where its buttons' colliders stay out
			// of the player's way, and moves with the camera on x.
			GameObject gui = Obj("GUI", rig.transform, 0, 100);
			gui.tag = "GUI";
			GameGUIManager manager = Add<GameGUIManager>(gui);
			GameObject social = Obj("SocialManager");
			Add<SocialManager>(social);
			Gui(manager, gui.transform, social);
			GameObject coins = Obj("CoinsCounter", gui.transform, 8, 6);
			Add<MeshRenderer>(coins);
			Add<tk2dSprite>(coins);
			manager.CoinsCountText = Text("CoinsCountText", coins.transform, "0");
			// Counter, CoinsCountText and the camera's coinsText all point to the same text mesh,
			// so a change made through any of them shows in that one text.
			manager.Counter = manager.CoinsCountText;
			cameraMovement.coinsText = manager.CoinsCountText;
			cameraMovement.coinIcon = coins.GetComponent<tk2dSprite>();

			LevelLoader loader = Add<LevelLoader>(Obj("LevelLoader"));
			// Prefabs.Saver is read here and again for the GUI manager, the finish window, the
			// player controller and each level's start message.
			loader.tempSaver = Prefabs.Saver;

			// The player is built at the scene root, outside the rig. Effects are parented to the
			// rig, so they follow the camera.
			Player();
			Effects(rig.transform);

			UnlockingCharacters unlocking = Add<UnlockingCharacters>(Obj("UnlockingCharacters", gui.transform));
			// The info bar sits 10 units above its parent, on a GUI root that is itself 100 units
			// up the rig.
			unlocking.infobar = Obj("CharacterInfoBar", unlocking.transform, 0, 10);
			Text("CharacterInfoText", unlocking.infobar.transform, "New character unlocked!");
		}

		/// <summary>
		/// Fills the GameGUIManager's references. g is the GUI root's transform and gui is its
		/// object; gui is the click target for the pause, quests and bonus buttons.
		/// </summary>
		static void Gui(GameGUIManager manager, Transform g, GameObject social)
		{
			GameObject gui = g.gameObject;
			manager.temporarySaver = Prefabs.Saver;
			manager.DarkBackground = Sprite("DarkBackground", g).gameObject;
			manager.DarkBackground.SetActive(false);
			manager.DarkBackground2 = Sprite("DarkBackground2", g).gameObject;
			manager.DarkBackground2.SetActive(false);
			manager.LoadingScreen = Obj("LoadingScreen", g);
			manager.Transition = Sprite("Transition", g, -55, 0).gameObject;
			// Must be assigned before the game-over and finish windows are built below, because
			// both read manager.PauseButton through the GUI object.
			manager.PauseButton = Button("PauseButton", g, gui, "ShowPauseWindow", 9, 6).gameObject;
			manager.ShopButton = Obj("ShopButtonSlot", g);
			manager.ShopCloseButton = Obj("ShopCloseButtonSlot", g);
			manager.TapToStartText = Text("TapToStartText", g, "TAP TO START", 0, -3);
			manager.TapToStartIcon = Sprite("TapToStartIcon", g).gameObject;

			GameObject bar = Obj("ProgressBar", g, 0, 6);
			bar.tag = "ProgressBar";
			ProgressBar progressBar = Add<ProgressBar>(bar);
			GameObject clip = Obj("Fill", bar.transform);
			Add<MeshRenderer>(clip);
			// The fill is a clipped sprite on its own child. The ProgressBar gets this sprite and
			// the percent text, and the same ProgressBar is handed to both game-over windows.
			progressBar.progressbar = Add<tk2dClippedSprite>(clip);
			progressBar.procentText = Text("Percent", bar.transform, "0%");
			manager.ProgressBar = bar;

			// The daily quests hang under the GUI root. The game-over windows' quest buttons send
			// ShowDailyQuestsWindow to the GUI object, which holds the manager storing this
			// reference.
			manager.dailyQuest = DailyQuests(g);

			manager.GameOverWindow = GameOverWindow("GameOverWindow", gui, progressBar);
			// Same layout twice. The name alone decides the suffix added to this window's button
			// names inside GameOverWindow.
			manager.GameOverWindow_wo_ads = GameOverWindow("GameOverWindow_wo_ads", gui, progressBar);
			manager.FinishWindow = FinishWindow(gui, social);

			GameObject pause = Obj("PauseWindow", g, 0, 0, false);
			PauseMenu pauseMenu = Add<PauseMenu>(pause);
			pauseMenu.Attempts = Text("AttemptsText", pause.transform);
			// Resume serves as the Back button and also heads the row. The row order is resume,
			// restart, menu.
			tk2dUIItem resume = Button("ResumeButton", pause.transform, pause, "UnPauseGame", 0, 1);
			Controller(pause, resume, resume,
				Button("PauseRestartButton", pause.transform, pause, "RestartLevel", -3, -1),
				Button("PauseMenuButton", pause.transform, pause, "ReturnToMenu", 3, -1));
			manager.PauseWindow = pause;

			manager.RewardWindow = Obj("RewardWindow", g, 0, 0, false);
			manager.ExtraCoinsWindow = Obj("ExtraCoinsWindow", g, 0, 0, false);
			Text("ExtraCoinsText", manager.ExtraCoinsWindow.transform);
			// The close button targets the GUI object rather than its own window.
			Button("CloseBonusButton", manager.ExtraCoinsWindow.transform, gui, "CloseBonusWindow", 0, -2);

			GameObject checkpoint = Obj("LastCheckpointWindow", g, 0, 0, false);
			StartFromLastCheckpoint last = Add<StartFromLastCheckpoint>(checkpoint);
			last.cointText = Text("CheckpointCostText", checkpoint.transform);
			tk2dUIItem yes = Button("CheckpointYesButton", checkpoint.transform, checkpoint, "YesButton", -2, -2);
			// Build.Button adds a tk2dSlicedSprite to every button, so this lookup finds the
			// sprite the yes button is drawn with.
			last.YesButtonSprite = yes.GetComponent<tk2dSlicedSprite>();
			// No Back button here, since null is passed. The row holds yes, then no.
			Controller(checkpoint, null, yes, Button("CheckpointNoButton", checkpoint.transform, checkpoint, "NoButton", 2, -2));
			manager.LastCheckpointWindow = checkpoint;
		}

		/// <summary>
		/// Builds one game-over window named after name. A name ending in "_wo_ads" adds "NoAds" to
		/// every button name, so "GameOverWindow_wo_ads" gets "RestartButtonNoAds". This keeps the
		/// two windows' buttons apart for Game.Click, which presses the first button with a given
		/// name.
		/// </summary>
		static GameObject GameOverWindow(string name, GameObject gui, ProgressBar progressBar)
		{
			GameObject go = Obj(name, gui.transform, 0, 0, false);
			Transform t = go.transform;
			string suffix = name.EndsWith("_wo_ads") ? "NoAds" : "";
			GameOverWindowGUI window = Add<GameOverWindowGUI>(go);
			window.GeneralWindow = Obj("General", t);
			Transform w = window.GeneralWindow.transform;
			window.SaveMeButton = Button("SaveMeButton" + suffix, w, go, "RestoreFromCheckpoint", 0, 1).gameObject;
			window.RestartButton = Button("RestartButton" + suffix, w, go, "RestartLevel", -3, -2).gameObject;
			window.MenuButton = Button("MenuButton" + suffix, w, go, "ExitToMenu", 3, -2).gameObject;
			window.DailyQuestButton = Button("GameOverQuestsButton" + suffix, w, gui, "ShowDailyQuestsWindow", 0, -4).gameObject;
			// Parented to the window root rather than General, so hiding General leaves it in
			// place. It sits at y 50, far above the panel.
			tk2dUIItem shop = Button("GameOverShopButton" + suffix, t, go, "ShowShopWindowInGame", 6, 50);
			Text("ShopCoinsText", shop.transform);
			window.ShopButton = shop.gameObject;
			// Reads the button Gui assigned earlier. If this ran before that assignment, null
			// would be stored.
			window.PauseButton = gui.GetComponent<GameGUIManager>().PauseButton;
			window.GameCoinsCount = Obj("GameCoinsCount", t, 0, 5);
			Text("GameCoinsText", window.GameCoinsCount.transform);
			window.newRecordText = Text("NewRecordText", w, "NEW RECORD!").gameObject;
			window.CheckpointCostText = Text("CheckpointCostText", w);
			window.progressBar = progressBar;
			window.CoinsFX = Add<ParticleSystem>(Obj("CoinsFX", t));
			window.VideoNotAvailable = Obj("VideoNotAvailableWindow" + suffix, t, 0, 0, false);
			Button("CloseVideoButton" + suffix, window.VideoNotAvailable.transform, go, "CloseVideoNotAvailableWindow");
			// Created after the others but put second in the controller row: save-me, video,
			// restart, menu.
			tk2dUIItem video = Button("WatchVideoButton" + suffix, w, go, "ShowVideo", 0, 3);
			// The window is inactive here. Build.Controller switches it off while attaching the
			// controller, then restores its earlier state, so the window stays hidden.
			Controller(go, null, window.SaveMeButton.GetComponent<tk2dUIItem>(), video, window.RestartButton.GetComponent<tk2dUIItem>(), window.MenuButton.GetComponent<tk2dUIItem>());
			return go;
		}

		/// <summary>
		/// Unlike the game-over windows, the root itself carries a renderer and sprite next to
		/// FinishWindow. All buttons hang on Panel. Every button but sharing targets the window;
		/// sharing goes to the social manager.
		/// </summary>
		static GameObject FinishWindow(GameObject gui, GameObject social)
		{
			GameObject go = Obj("FinishWindow", gui.transform, 0, 0, false);
			Add<MeshRenderer>(go);
			Add<tk2dSprite>(go);
			FinishWindow finish = Add<FinishWindow>(go);
			finish.temporarySaver = Prefabs.Saver;
			finish.Panel = Obj("Panel", go.transform);
			Transform p = finish.Panel.transform;
			finish.AttemptText = Text("AttemptText", p);
			finish.CoinsCountText = Text("FinishCoinsText", p);
			finish.LeftStar = Sprite("LeftStar", p, -2, 2).gameObject;
			finish.CenterStar = Sprite("CenterStar", p, 0, 2.5f).gameObject;
			finish.RightStar = Sprite("RightStar", p, 2, 2).gameObject;
			finish.RestartButton = Button("FinishRestartButton", p, go, "RestartLevel", -3, -2).gameObject;
			finish.MenuButton = Button("FinishMenuButton", p, go, "ExitToMenu", 3, -2).gameObject;
			finish.NextButton = Button("NextButton", p, go, "OpenNextLevel", 0, -2).gameObject;
			finish.SharingButton = Button("FinishShareButton", p, social, "Sharing_internal", 0, -4).gameObject;
			// Same dependency as the game-over windows: the GUI manager's PauseButton must already
			// be set.
			finish.PauseButton = gui.GetComponent<GameGUIManager>().PauseButton;
			return go;
		}

		/// <summary>The runner with its character (colours, hair, jetpack) and its trace.</summary>
		static void Player()
		{
			// The player starts at world (0, 1) on the scene root, the same spot as each level's
			// PlayerStart. Its 1 by 2 box matches the checkpoint trigger's size.
			GameObject player = Obj("Player", null, 0, 1);
			player.tag = "Player";
			player.layer = 9;
			// Kinematic, so physics forces and gravity do not move the body.
			Add<Rigidbody2D>(player).isKinematic = true;
			Add<BoxCollider2D>(player).size = new Vector2(1, 2);
			PlayerController controller = Add<PlayerController>(player);
			controller.temporarySaver = Prefabs.Saver;

			GameObject character = Obj("Character", player.transform);
			Add<MeshRenderer>(character);
			Add<tk2dSprite>(character);
			tk2dSpriteAnimator animator = Add<tk2dSpriteAnimator>(character);
			// Eight clips, one per character type and state, named like "MusicBoy/Run". Every clip
			// gets the same two numeric arguments.
			foreach (string type in new[] { "MusicBoy", "FemaleCharacter" })
			{
				foreach (string clip in new[] { "Idle", "Run", "Jump", "JetPack" })
				{
					animator.AddClip(type + "/" + clip, 4, 12);
				}
			}
			// Deactivated while CharacterSettings is added and filled, then reactivated. Under
			// Unity's rules, Awake on a component added to an inactive object waits for
			// activation, so it runs once the references below are set.
			character.SetActive(false);
			CharacterSettings settings = Add<CharacterSettings>(character);
			settings.jetPackObj = Obj("JetPack", character.transform, 0, 0, false);
			settings.anchor = Obj("HairAnchor", character.transform, 0, 1).transform;
			settings.characterPartsMale = Prefabs.MaleParts;
			settings.characterPartsFemale = Prefabs.FemaleParts;
			settings.materialMale = Prefabs.MaleMaterial;
			settings.materialFemale = Prefabs.FemaleMaterial;
			// IN_colors gets its own copy of the shared array, so changes made on this character
			// leave Prefabs.ClothesColors as it was. OUT_colors starts as five default colours.
			settings.characterColors = new TileMapColors { IN_colors = (Color[])Prefabs.ClothesColors.Clone(), OUT_colors = new Color[5] };
			character.SetActive(true);
			// The trace is a child of the player, so it moves with it.
			controller.Trace = Obj("Trace", player.transform);
			Add<DrawTrace>(controller.Trace);
		}

		/// <summary>The screen effects the music events and the beats drive.</summary>
		static void Effects(Transform rig)
		{
			// The flash overlays are see-through until an effect lights them.
			tk2dSprite white = Sprite("WhiteScreen", rig);
			white.color = new Color(1, 1, 1, 0);
			Add<WhiteScreenEffect>(white.gameObject);
			GameObject shake = Obj("ScreenShake", rig);
			Add<Animation>(shake);
			Add<ScreenShakeEffect>(shake);
			tk2dSprite fx = Sprite("FullScreenColorFX", rig);
			fx.color = new Color(1, 1, 1, 0);
			// The colour effect is given the Animation added to its own object.
			Add<FullScreenColorFX>(fx.gameObject).anim = Add<Animation>(fx.gameObject);

			GameObject lines = Obj("BeatLines", rig);
			BeatLinesAnimation beatLines = Add<BeatLinesAnimation>(lines);
			beatLines.up = Obj("Up", lines.transform, 0, 6);
			beatLines.down = Obj("Down", lines.transform, 0, -6);
			// Up and Down sit 6 units above and below the rig. Each gets four lines at x = i * 4 -
			// 6, which gives -6, -2, 2 and 6. Both sets are named Line0 to Line3 under different
			// parents.
			for (int i = 0; i < 4; i++)
			{
				Sprite("Line" + i, beatLines.up.transform, i * 4 - 6, 0);
				Sprite("Line" + i, beatLines.down.transform, i * 4 - 6, 0);
			}
			beatLines.upAnimation = Add<Animation>(beatLines.up);
			beatLines.downAnimation = Add<Animation>(beatLines.down);

			GameObject smoke = Obj("SmokeMachines", rig);
			for (int i = 0; i < 3; i++)
			{
				// Three emitters, all 5 units below the rig. The effect component sits on their
				// common parent.
				Add<ParticleSystem>(Obj("Smoke" + i, smoke.transform, 0, -5));
			}
			Add<SmokeMachinesEffect>(smoke);
		}

		/// <summary>The backdrop, a parallax layer, lava bursts and the equalizer bars.</summary>
		static GameObject Background()
		{
			// Backdrop is the sprite handed to the settings, and Decor is the only element in
			// disableElements.
			GameObject go = Obj("HellBackground");
			Transform t = go.transform;
			BackgroundSettings settings = Add<BackgroundSettings>(go);
			settings.backgroundSprite = Sprite("Backdrop", t, 0, 0);
			GameObject decor = Obj("Decor", t);
			settings.disableElements = new[] { decor };

			GameObject layer = Obj("ParallaxFar", t, 0, 2);
			for (int i = 0; i < 3; i++)
			{
				// Rocks are 12.6 units apart, at x 0, 12.6 and 25.2.
				Sprite("Rock" + i, layer.transform, i * 12.6f, 0);
			}
			Add<Parallax>(layer).Speed = 2;

			GameObject lava = Obj("LavaBurst", t, 0, -6);
			for (int i = 0; i < 3; i++)
			{
				// Bursts sit at x -10, 0 and 10 (i * 10 - 10), 6 units below the background root,
				// each with a "Burst" clip.
				GameObject burst = Sprite("Burst" + i, lava.transform, i * 10 - 10, 0).gameObject;
				Add<tk2dSpriteAnimator>(burst).AddClip("Burst", 6, 12, false);
			}
			LavaBurst lavaBurst = Add<LavaBurst>(lava);
			lavaBurst.Delay = 0.5f;
			lavaBurst.MoveSpeed = 1;

			GameObject equalizer = Obj("Equalizer", t, 0, -3);
			// 16 bands at x -8 to 7 (i - 8). Each band is a column of five bars at y 0 to 2 in 0.5
			// steps, 80 bar renderers in all. AudioProcessor then gets a 1024-entry samples
			// buffer.
			for (int i = 0; i < 16; i++)
			{
				GameObject band = Obj("Band" + i, equalizer.transform, i - 8, 0);
				for (int j = 0; j < 5; j++)
				{
					Add<MeshRenderer>(Obj("Bar" + j, band.transform, 0, j * 0.5f));
				}
			}
			Add<AudioProcessor>(equalizer).samples = new float[1024];

			GameObject particles = Obj("BeatParticles", t);
			// Plays on awake, as the scene's particle system does.
			ParticleSystem dust = Add<ParticleSystem>(particles);
			dust.loop = true;
			dust.Play();
			Add<Beat>(particles);

			Material tiles = new Material();
			// The lighting component gets a material created right here rather than one from
			// Prefabs.
			Add<TileMapLighing>(Obj("TileMapLighting", t)).tileMapMaterial = tiles;
			return go;
		}

		/// <summary>Ground, coins, a checkpoint, a thorn to jump over at x 40 and the finish at x 60.</summary>
		static GameObject Level1()
		{
			// Level 1 finishes at x 60 with an 8-second track.
			LevelManager level = Root(1, 60, 8);
			Transform t = level.transform;
			for (int i = 0; i < 6; i++)
			{
				// i 0 to 2 gives x 5, 6 and 7; i 3 to 5 gives 27 + i, that is 30, 31 and 32. All
				// coins are at y 1.
				Coin(t, i < 3 ? 5 + i : 27 + i, 1);
			}
			// The checkpoint at x 25 lies between the two coin groups and before the thorn at 40.
			Checkpoint(t, 25);
			Killer(t, "Thorn", 40, 0.5f);
			return level.gameObject;
		}

		/// <summary>
		/// The level elements in a row: jetpack on and off, skateboard on and off, a trampoline, a
		/// gravity flip up to the ceiling and back down, and a saw sliding up and down.
		/// </summary>
		static GameObject Level2()
		{
			// Level 2 finishes at x 120 with a 10-second track.
			LevelManager level = Root(2, 120, 10);
			Transform t = level.transform;
			// The ceiling spans x -10 to 120 with its underside at y 8. Root's ground for finishX
			// 120 spans -15 to 135 with its top at y 0.
			Solid(t, "Ceiling", 55, 8.5f, 130, 1);
			PowerUp(t, PowerUpType.JetPack, 10);
			PowerUp(t, PowerUpType.JetPack, 20);
			PowerUp(t, PowerUpType.SkateBoard, 30);
			PowerUp(t, PowerUpType.SkateBoard, 40);
			Element(t, ElementType.Trampoline, 50, 0.5f);
			// The two gravity elements sit at y 1, just above the ground, and at y 7, just below
			// the ceiling.
			Element(t, ElementType.GravityReverse, 65, 1);
			Element(t, ElementType.GravityReverse, 75, 7);
			// Placed inline with the same offset the helpers use, so world (90, 4) is local (109,
			// 12). It takes a circle trigger, where the Killer helper uses a box.
			GameObject saw = Sprite("Saw", t, 90 - RootX, 4 - RootY).gameObject;
			Add<CircleCollider2D>(saw).isTrigger = true;
			Add<Killer>(saw).name = "Saw";
			Add<DangerousObject>(saw).movementSpeed = 4;
			return level.gameObject;
		}

		/// <summary>
		/// The level root with its music, events, the backdrop that follows the beat in the level's
		/// colours, start, ground, finish and tap-to-start message.
		/// </summary>
		static LevelManager Root(int number, float finishX, float seconds)
		{
			// Every level root is tagged TileMap and carries LevelManager and MusicEvents. The
			// events system is a child object.
			GameObject root = Obj("Level" + number);
			root.tag = "TileMap";
			LevelManager level = Add<LevelManager>(root);
			Transform t = root.transform;
			level.StartColor = new Color(0.3f, 0, 0);
			level.EndColor = new Color(1, 0.3f, 0);
			level.backgroundCameraColor = new Color(0.1f, 0, 0);
			// Generated by Build.Beat at 140 bpm: one beat every (int)(44100 * 60 / 140) = 18900
			// samples, about 0.43 s. An 8-second track is 352800 samples long.
			level.soundTrack = Beat("Level" + number, seconds, 140);
			level.musicEvents = Add<MusicEvents>(root);
			level.eventSystem = Add<EventsSystem>(Obj("EventsSystem", t));
			level.musicEvents.eventsList = MusicCues();
			Add<BackgroundBeat>(Sprite("BeatBackdrop", t).gameObject);

			// The start point is at world (0, 1), local (19, 9).
			Obj("PlayerStart", t, 0 - RootX, 1 - RootY);
			// Centred at finishX / 2 and finishX + 30 wide, so the ground always spans x -15 to
			// finishX + 15. For finishX 60 that is -15 to 75, with its top at y 0.
			Solid(t, "Ground", finishX / 2, -0.5f, finishX + 30, 1);
			// The trigger is at world (finishX, 5), 2 wide and 20 tall. It covers y -5 to 15,
			// which takes in the whole height between Level2's ground and ceiling.
			GameObject finish = Obj("Finish", t, finishX - RootX, 5 - RootY);
			finish.tag = "Finish";
			BoxCollider2D finishBox = Add<BoxCollider2D>(finish);
			finishBox.size = new Vector2(2, 20);
			finishBox.isTrigger = true;
			Add<Finish>(finish);

			// The start message sits 2 units above the start point, at world (0, 3).
			GameObject message = Obj("StartMessage", t, 0 - RootX, 3 - RootY);
			Add<MeshRenderer>(message);
			Add<MeshRenderer>(Obj("TapIcon", message.transform));
			StartMessage start = Add<StartMessage>(message);
			start.temporarySaver = Prefabs.Saver;
			start.attemptText = Text("AttemptText", message.transform);
			return level;
		}

		/// <summary>One cue per effect the events system offers, every half second.</summary>
		static List<Events> MusicCues()
		{
			List<Events> cues = new List<Events>();
			object[][] actions =
			{
				new object[] { "WhiteScreen", ValueType.Float, 0.3f },
				new object[] { "ChangeBackgroundColor", ValueType.Color, new Color(1, 0, 0) },
				new object[] { "RestoreBackgroundColor", ValueType.None, null },
				new object[] { "BeatLinesUpAnimation", ValueType.Color, new Color(0, 1, 1) },
				new object[] { "ScreenShake", ValueType.None, null },
				new object[] { "FullScreenFX_Start", ValueType.Color, new Color(1, 1, 1) },
				new object[] { "LerpBackgroundColor", ValueType.Color, new Color(0, 0, 1) },
				new object[] { "Smoke", ValueType.None, null }
			};
			for (int i = 0; i < actions.Length; i++)
			{
				// Each row is laid out as methodName, valueType, value, and these casts rely on
				// that order.
				Actions action = new Actions { methodName = (string)actions[i][0], valueType = (ValueType)actions[i][1] };
				// The third entry picks the field: a float fills floatValue and a Color fills
				// colorValue. Null matches neither test, so both fields keep their defaults.
				if (actions[i][2] is float)
				{
					action.floatValue = (float)actions[i][2];
				}
				if (actions[i][2] is Color)
				{
					action.colorValue = (Color)actions[i][2];
				}
				// Cue i is at (i + 1) * 0.5 * 44100: 22050 for the first and 176400 for the
				// eighth. Counted at Beat's 44100 samples per second, that is 0.5 s to 4 s, inside
				// both levels' tracks.
				Events cue = new Events { position = (i + 1) * 0.5f * 44100 };
				cue.actions.Add(action);
				cues.Add(cue);
			}
			return cues;
		}

		static void Solid(Transform level, string name, float x, float y, float width, float height)
		{
			// A bare collider with no renderer and no trigger flag, centred at world (x, y).
			// Level1's ground is 90 by 1.
			GameObject go = Obj(name, level, x - RootX, y - RootY);
			Add<BoxCollider2D>(go).size = new Vector2(width, height);
		}

		static void Coin(Transform level, float x, float y)
		{
			// The Coin component is added last, after the renderer, animator, trigger and both
			// children exist.
			GameObject go = Obj("Coin", level, x - RootX, y - RootY);
			Add<MeshRenderer>(go);
			Add<tk2dSprite>(go);
			Add<tk2dSpriteAnimator>(go).AddClip("Spin", 8, 12);
			Add<CircleCollider2D>(go).isTrigger = true;
			Add<MeshRenderer>(Obj("PlusOne", go.transform));
			Sprite("Glow", go.transform);
			Add<Coin>(go);
		}

		static void Checkpoint(Transform level, float x)
		{
			// Placed at world y 1 with a 1 by 2 trigger, the same height and box size as the
			// player.
			GameObject go = Obj("Checkpoint", level, x - RootX, 1 - RootY);
			go.tag = "Checkpoint";
			BoxCollider2D box = Add<BoxCollider2D>(go);
			box.size = new Vector2(1, 2);
			box.isTrigger = true;
			GameObject flag = Sprite("Flag", go.transform).gameObject;
			Add<Animator>(flag);
			Add<tk2dSpriteAnimator>(flag).AddClip("Wave", 6, 12, false);
			Add<Checkpoint>(go);
		}

		static void Killer(Transform level, string name, float x, float y)
		{
			GameObject go = Sprite(name, level, x - RootX, y - RootY).gameObject;
			Add<BoxCollider2D>(go).isTrigger = true;
			// The component is named after the name passed in, for example "Thorn".
			Add<Killer>(go).name = name;
		}

		static void PowerUp(Transform level, PowerUpType type, float x)
		{
			// Named after the enum value, so both JetPack power-ups in Level2 share the name
			// "JetPack".
			GameObject go = Sprite(type.ToString(), level, x - RootX, 1 - RootY).gameObject;
			Add<BoxCollider2D>(go).isTrigger = true;
			Add<PowerUp>(go).Type = type;
		}

		static void Element(Transform level, ElementType type, float x, float y)
		{
			// Named after the element type, so Level2's two gravity elements share the name
			// "GravityReverse". The arrow sits one unit above the element.
			GameObject go = Obj(type.ToString(), level, x - RootX, y - RootY);
			Add<BoxCollider2D>(go).isTrigger = true;
			GameObject look = Sprite("Look", go.transform).gameObject;
			Add<tk2dSpriteAnimator>(look).AddClip("Bounce", 4, 12, false);
			AdditionalElements element = Add<AdditionalElements>(go);
			element.type = type;
			element.ArrowSprite = Sprite("Arrow", go.transform, 0, 1);
		}
	}
}
