using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The level's jobs, played from the menu: run a level, die, checkpoints, finish, pause, resume
	/// from the last checkpoint, the level elements, the beat visuals and the example's start.
	/// Level 1: start x 0, coins at 5-7 and 30-32, checkpoint at 25, thorn at 40, finish at 60.
	/// </summary>
	public class LevelTests : Host
	{
		static PlayerController Player { get { return GameObject.FindWithTag("Player").GetComponent<PlayerController>(); } }

		static float X { get { return Player.transform.position.x; } }

		static float Y { get { return Player.transform.position.y; } }

		/// <summary>The tap-to-start message shows.</summary>
		static bool Waiting { get { return Find("StartMessage").GetComponent<MeshRenderer>().enabled; } }

		static GameObject Find(string name) { return GameObject.Find(name); }

		static bool Shown(string name) { GameObject go = GameObject.Find(name); return go != null && go.activeInHierarchy; }

		static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().text; }

		static float CameraX { get { return Camera.main.transform.position.x; } }

		/// <summary>The shop has slid in front of the camera.</summary>
		static bool ShopIn { get { return Shown("ShopWindow") && Math.Abs(Find("ShopWindow").transform.position.x - CameraX) < 1; } }

		static bool Unlocked(string achievement) { return SA_Singleton<GooglePlayManager>.Instance.Achievements.Any(a => a.Id == "achievement_" + achievement); }

		/// <summary>The menu with these saved coins, a tap on the level's button and the load; shift moves the whole level along x.</summary>
		static void OpenLevel(int number, int coins = 0, float shift = 0)
		{
			PlayerPrefsSerializer.Save("Coins", coins);
			StartGame();
			Transform level = ((GameObject)Resources.Load("Levels/Hell/" + number)).transform;
			for (int i = 0; i < level.childCount; i++)
			{
				level.GetChild(i).position += new Vector3(shift, 0, 0);
			}
			Click(number.ToString());
			EngineHost.Run(2);
		}

		/// <summary>Frames until the player passes x or the run stops, at most 10 s.</summary>
		static void RunTo(float x)
		{
			for (int i = 0; i < 600 && X < x && Player.IsGame; i++)
			{
				EngineHost.Step();
			}
		}

		/// <summary>Tap to start, run into the thorn at x 40 and wait for the game-over window and its buttons.</summary>
		static void RunIntoTheThorn()
		{
			EngineHost.Tap();
			RunTo(45);
			Assert.InRange(X, 38, 40);
			EngineHost.Run(1.5f);
		}

		[Fact]
		public void J05_TapStartsTheRunWithCoinsCameraProgressAndMusic()
		{
			OpenLevel(1);
			EngineHost.Run(1);
			Assert.False(Player.IsGame);
			Assert.Equal(0f, X);
			Assert.True(Waiting);
			Assert.Equal("ATTEMPT 1", Text("AttemptText"));
			Assert.False(MusicManager.IsPlay());

			EngineHost.Tap();
			Assert.True(Player.IsGame);
			Assert.False(Waiting);
			Assert.True(MusicManager.IsPlay());
			Assert.Same(LevelManager.instance.soundTrack, MusicManager.GetMusicAudioSource().clip);

			RunTo(10);
			Assert.Equal(3, Player.CurrentCoins);
			Assert.Equal(3, Prefabs.Saver.CurrentCoins);
			Assert.Equal("3", Text("CoinsCountText"));
			Assert.Equal(X, CameraX, 3);
			Assert.Equal(Mathf.RoundToInt(X / 59 * 100) + "%", Text("Percent"));

			EngineHost.Tap();
			EngineHost.Run(0.3f);
			Assert.True(Player.transform.position.y > 3);

			// The level's music cues: beat lines up at 2 s, screen shake at 2.5 s.
			RunTo(31);
			Transform down = Find("BeatLines").transform.GetChild(1);
			Assert.True(down.GetComponent<Animation>().isPlaying);
			Assert.Equal(new Color(0, 1, 1), down.GetChild(0).GetComponent<tk2dSprite>().color);
			Assert.True(Find("ScreenShake").GetComponent<Animation>().isPlaying);
			NoErrors();
		}

		[Fact]
		public void J06_DeathOpensGameOverSavesTheRecordAndRestarts()
		{
			OpenLevel(1);
			RunIntoTheThorn();
			Assert.True(Unlocked("thorns"));
			Assert.True(Shown("GameOverWindow"));
			Assert.True(Shown("NewRecordText"));
			Assert.InRange(PlayerPrefsSerializer.Load<float>("Level1Progress"), 66, 67);
			Assert.Equal(6, PlayerPrefsSerializer.Load<int>("Coins"));
			// 150 coins a level at 66%: 99, rounded up to 100.
			Assert.Equal("OR SPEND 100 COINS", Text("CheckpointCostText"));

			// 6 coins are too few: the shop slides in over the window.
			Click("SaveMeButton");
			EngineHost.Run(1.5f);
			Assert.True(ShopIn);
			Assert.Equal(1, Prefabs.Saver.attempt);
			Click("CloseShopButton");
			EngineHost.Run(1.5f);

			Click("RestartButton");
			Assert.False(Shown("GameOverWindow"));
			Assert.Equal(2, Prefabs.Saver.attempt);
			Assert.Equal(0f, X);
			Assert.Equal(Vector3.zero, Prefabs.Saver.CheckpointPosition);

			RunIntoTheThorn();
			Click("MenuButton");
			EngineHost.Run(1);
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
			NoErrors();
		}

		/// <summary>
		/// Dying before any checkpoint restarts at once with one more attempt; the record is saved
		/// only when it beats the saved one.
		/// </summary>
		[Theory]
		[InlineData(0f, 66)]
		[InlineData(90f, 90)]
		public void DeathWithoutCheckpointRestartsAtOnce(float record, int saved)
		{
			PlayerPrefsSerializer.Save("Level1Progress", record);
			OpenLevel(1);
			// A record past the checkpoint brings its offer first.
			if (Shown("LastCheckpointWindow"))
			{
				Click("CheckpointNoButton");
			}
			EngineHost.Tap();
			Player.transform.position = new Vector3(37, 1, 0);
			RunTo(45);
			EngineHost.Run(1);

			Assert.False(Shown("GameOverWindow"));
			Assert.Equal(2, Prefabs.Saver.attempt);
			Assert.Equal(0f, X);
			Assert.False(Player.IsGame);
			Assert.True(Waiting);
			Assert.Equal(saved, (int)PlayerPrefsSerializer.Load<float>("Level1Progress"));
			NoErrors();
		}

		[Fact]
		public void J07_CheckpointRestorePutsThePlayerThere()
		{
			OpenLevel(1, 500);
			EngineHost.Tap();
			RunTo(27);
			Assert.Equal(new Vector3(26, 1.2f, 0), Prefabs.Saver.CheckpointPosition);
			RunTo(45);
			EngineHost.Run(1);

			Click("SaveMeButton");
			Assert.False(Shown("GameOverWindow"));
			Assert.Equal(406, PlayerPrefsSerializer.Load<int>("Coins"));
			Assert.Equal(new Vector3(26, 1.2f, 0), Player.transform.position);
			Assert.Equal(2, Prefabs.Saver.attempt);
			EngineHost.Run(1);
			Assert.False(Player.IsGame);

			EngineHost.Tap();
			EngineHost.Run(0.5f);
			Assert.True(Player.IsGame);
			Assert.InRange(X, 30, 33);
			NoErrors();
		}

		static int GoldStars()
		{
			return new[] { "LeftStar", "CenterStar", "RightStar" }.Count(s => Find(s).GetComponent<tk2dSprite>().CurrentSpriteName == "GoldenStar");
		}

		[Fact]
		public void J08_FinishSavesStarsAndUnlocksNextLevel()
		{
			OpenLevel(1);
			EngineHost.Tap();
			EngineHost.Run(3);
			EngineHost.Tap();
			RunTo(65);
			EngineHost.Run(0.5f);

			Assert.True(Shown("FinishWindow"));
			Assert.Equal(3, GoldStars());
			Assert.Equal(3, PlayerPrefsSerializer.Load<int>("Level1"));
			Assert.Equal(100f, PlayerPrefsSerializer.Load<float>("Level1Progress"));
			Assert.True(PlayerPrefs.HasKey("Level2Progress"));
			Assert.Equal(0f, PlayerPrefsSerializer.Load<float>("Level2Progress"));
			Assert.Equal(6, PlayerPrefsSerializer.Load<int>("Coins"));
			Assert.True(PlayerPrefsSerializer.Load<bool>("MusicBoy_1"));
			Assert.True(Unlocked("firstlevel"));
			Assert.Equal(0, Prefabs.Saver.attempt);

			Click("NextButton");
			EngineHost.Run(2.5f);
			Assert.Equal("2", GameObject.FindWithTag("TileMap").name);
			Assert.Equal(1, Prefabs.Saver.attempt);
			NoErrors();
		}

		/// <summary>The first share at the finish adds a tenth of the run's coins, shows the bonus and unlocks the achievement; a second adds nothing.</summary>
		[Fact]
		public void ShareAtTheFinishAddsATenthOfTheRunsCoinsOnce()
		{
			OpenLevel(1, 20);
			EngineHost.Tap();
			EngineHost.Run(3);
			EngineHost.Tap();
			RunTo(65);
			EngineHost.Run(0.5f);

			Click("FinishShareButton");
			EngineHost.Step();
			Assert.Equal(27, PlayerPrefsSerializer.Load<int>("Coins"));
			Assert.True(Shown("ExtraCoinsWindow"));
			Assert.Equal("YOU GOT 1 EXTRA COINS!", Text("ExtraCoinsText"));
			Assert.True(Unlocked("sharing"));

			Click("FinishShareButton");
			EngineHost.Step();
			Assert.Equal(2, SPShareUtility.ShareCount);
			Assert.Equal(27, PlayerPrefsSerializer.Load<int>("Coins"));
			NoErrors();
		}

		/// <summary>Stars from attempts (up to 5: 3, up to 10: 2, more: 1); the best saved count is kept.</summary>
		[Theory]
		[InlineData(5, 0, 3, 3)]
		[InlineData(10, 0, 2, 2)]
		[InlineData(11, 3, 1, 3)]
		public void FinishStarsComeFromAttempts(int attempts, int best, int shown, int saved)
		{
			PlayerPrefsSerializer.Save("Level1", best);
			OpenLevel(1);
			EngineHost.Tap();
			Player.transform.position = new Vector3(50, 1, 0);
			Prefabs.Saver.attempt = attempts;
			RunTo(65);
			EngineHost.Run(0.5f);

			Assert.Equal(shown, GoldStars());
			Assert.Equal(saved, PlayerPrefsSerializer.Load<int>("Level1"));
			Assert.Equal("ATTEMPT " + attempts, Text("AttemptText"));
			NoErrors();
		}

		[Fact]
		public void J09_PauseFreezesTheRunAndResumeRestoresIt()
		{
			OpenLevel(1);
			// A scene may leave one game-over window variant unassigned.
			GameGUIManager.instance.GameOverWindow_wo_ads = null;
			EngineHost.Tap();
			EngineHost.Run(1);
			EngineHost.Tap();
			Vector2 velocity = Player.rigidbody2DComp.velocity;
			float x = X, time = MusicManager.GetMusicAudioSource().time;

			Click("PauseButton");
			Assert.True(Shown("PauseWindow"));
			Assert.Equal("ATTEMPT 1", Text("AttemptsText"));
			EngineHost.Run(1);
			Assert.False(Player.IsGame);
			Assert.Equal(Vector2.zero, Player.rigidbody2DComp.velocity);
			Assert.Equal(x, X, 1);
			Assert.False(MusicManager.IsPlay());
			Assert.Equal(time, MusicManager.GetMusicAudioSource().time, 1);

			Assert.True(Game.Click("ResumeButton"));
			Assert.False(Shown("PauseWindow"));
			Assert.True(Player.IsGame);
			Assert.Equal(12f, Player.Speed);
			Assert.Equal(5f, Player.rigidbody2DComp.gravityScale);
			Assert.Equal(velocity.y, Player.rigidbody2DComp.velocity.y, 0);
			Assert.True(MusicManager.IsPlay());
			EngineHost.Run(0.5f);
			Assert.True(X > x + 5);

			// Losing focus pauses too; restart from the window, then back to the menu.
			EngineHost.Focus(false);
			Assert.True(Shown("PauseWindow"));
			Click("PauseRestartButton");
			Assert.Equal(0f, X);
			Assert.Equal(2, Prefabs.Saver.attempt);
			Click("PauseButton");
			Click("PauseMenuButton");
			EngineHost.Run(1);
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
			NoErrors();
		}

		/// <summary>Before the tap there is no run to pause: focus loss is ignored and resuming keeps the player waiting.</summary>
		[Fact]
		public void PauseBeforeTheTapKeepsThePlayerWaiting()
		{
			OpenLevel(1);
			EngineHost.Focus(false);
			EngineHost.Step();
			Assert.False(Shown("PauseWindow"));

			Click("PauseButton");
			Click("ResumeButton");
			EngineHost.Run(1);
			Assert.False(Player.IsGame);
			Assert.Equal(0f, X);
			// The dark background is gone once its 0.6 s fade ends.
			Assert.False(Shown("DarkBackground"));

			EngineHost.Tap();
			Assert.True(Player.IsGame);
			NoErrors();
		}

		/// <summary>Also with the level moved 10 along, so its start is not at x 0.</summary>
		[Theory]
		[InlineData(0)]
		[InlineData(10)]
		public void J10_ResumeFromTheLastCheckpointForTwiceItsCost(float shift)
		{
			PlayerPrefsSerializer.Save("Level1Progress", 50f);
			OpenLevel(1, 500, shift);
			Assert.True(Shown("LastCheckpointWindow"));
			// Twice the cost at 50%: 2 * 80.
			Assert.Equal("160", Text("CheckpointCostText"));
			Assert.False(Player.IsGame);

			Click("CheckpointYesButton");
			Assert.Equal(340, PlayerPrefsSerializer.Load<int>("Coins"));
			Assert.Equal(new Vector3(26 + shift, 1.2f, 0), Player.transform.position);
			EngineHost.Run(1);
			Assert.False(Shown("LastCheckpointWindow"));
			Assert.True(Waiting);

			EngineHost.Tap();
			EngineHost.Run(0.5f);
			Assert.True(Player.IsGame);
			Assert.InRange(X, 30 + shift, 33 + shift);
			NoErrors();
		}

		/// <summary>
		/// Too few coins for yes opens the shop; no starts from the beginning; progress short of
		/// the checkpoint at 25 offers nothing.
		/// </summary>
		[Theory]
		[InlineData(50f, 100, "CheckpointYesButton", true)]
		[InlineData(50f, 500, "CheckpointNoButton", false)]
		[InlineData(30f, 500, null, false)]
		public void LastCheckpointOfferAnswers(float progress, int coins, string answer, bool shop)
		{
			PlayerPrefsSerializer.Save("Level1Progress", progress);
			OpenLevel(1, coins);
			Assert.Equal(answer != null, Shown("LastCheckpointWindow"));
			if (answer != null)
			{
				Click(answer);
				EngineHost.Run(1.5f);
			}

			Assert.Equal(shop, ShopIn);
			Assert.Equal(coins, PlayerPrefsSerializer.Load<int>("Coins"));
			Assert.Equal(0f, X);
			if (!shop)
			{
				EngineHost.Tap();
				Assert.True(Player.IsGame);
			}
			NoErrors();
		}
		static Color LineColour(int side) { return Find("BeatLines").transform.GetChild(side).GetChild(0).GetComponent<tk2dSprite>().color; }

		/// <summary>Level 2: jetpack at 10 and 20, skateboard at 30 and 40, trampoline at 50, gravity flips at 65 and 75, a saw at 90.</summary>
		static void OpenLevel2()
		{
			PlayerPrefsSerializer.Save("Level2Progress", 0f);
			OpenLevel(2);
		}

		[Fact]
		public void J11_LevelElementsChangeTheRun()
		{
			OpenLevel2();
			Transform saw = Find("Saw").transform, layer = Find("ParallaxFar").transform, lava = Find("LavaBurst").transform;
			float layerX = layer.position.x, lavaX = lava.GetChild(0).position.x;
			EngineHost.Tap();

			RunTo(12);
			Assert.True(Player.IsFlyCharacter);
			RunTo(22);
			Assert.False(Player.IsFlyCharacter);
			Assert.True(Unlocked("jetpackmaster"));

			RunTo(33);
			Assert.True(Player.IsSlowMotion);
			Assert.InRange(MusicManager.GetMusicAudioSource().pitch, 0.7f, 0.95f);
			Assert.InRange(Player.Speed, 8.4f, 11.4f);
			RunTo(42);
			Assert.False(Player.IsSlowMotion);
			Assert.Equal(1f, MusicManager.GetMusicAudioSource().pitch);
			Assert.Equal(12f, Player.Speed);
			Assert.True(Unlocked("skateboardmaster"));

			// A plain jump peaks near y 4; the trampoline's 1.3x jump near y 5.8.
			RunTo(54.5f);
			Assert.InRange(Y, 5.5f, 6.1f);
			Assert.Equal(17f, Player.JumpHeight);

			RunTo(66);
			Assert.Equal(-5f, Player.Gravity);
			Assert.Equal(-1f, Player.jumpFactor);
			Assert.Equal(-1f, Player.transform.localScale.y);
			Assert.True(Unlocked("360degrees"));
			Assert.Equal(113 / 255f, LineColour(1).r, 3);
			RunTo(72);
			Assert.InRange(Y, 6.5f, 7.5f);
			Assert.Equal(4f, saw.position.y);
			// 17 units away the saw takes the phase it would have after 17 / 12 s at speed 4: on its
			// way down, about 0.8 below the top.
			while (saw.position.y == 4f)
			{
				EngineHost.Step();
			}
			Assert.InRange(saw.position.y, 3.1f, 3.25f);

			RunTo(76);
			Assert.Equal(5f, Player.Gravity);
			Assert.Equal(1f, Player.jumpFactor);
			Assert.Equal(1f, Player.transform.localScale.y);
			Assert.Equal(122 / 255f, LineColour(0).r, 3);
			// Within 17 units of the player the saw slides between 4 and 1.6 above the ground.
			Assert.InRange(saw.position.y, 1.6f, 3.9f);

			RunTo(95);
			Assert.InRange(X, 89, 91);
			Assert.True(Unlocked("saws"));
			Assert.True(layer.position.x > layerX + 5);
			Assert.NotEqual(lavaX, lava.GetChild(0).position.x);
			Assert.Contains(lava.GetComponentsInChildren<tk2dSprite>(), b => b.CurrentSpriteName != null && b.CurrentSpriteName.StartsWith("Burst/"));

			// No checkpoint in level 2: the restart puts the saw back; the day's counters are saved.
			EngineHost.Run(1);
			Assert.Equal(4f, saw.position.y);
			Assert.Equal(1, PlayerPrefsSerializer.Load<int>("dailyJetPackFly"));
			Assert.Equal(1, PlayerPrefsSerializer.Load<int>("dailyLongJumps"));
			Assert.Equal(1, PlayerPrefsSerializer.Load<int>("dailyGravityReverse"));
			NoErrors();
		}

		/// <summary>A restart while flying, in slow motion or upside down gives a plain run, with the elements back.</summary>
		[Theory]
		[InlineData(15)]
		[InlineData(35)]
		[InlineData(70)]
		public void RestartUndoesTheLevelElements(float x)
		{
			OpenLevel2();
			EngineHost.Tap();
			RunTo(x);
			Click("PauseButton");
			Click("PauseRestartButton");

			Assert.False(Player.IsFlyCharacter);
			Assert.False(Player.IsSlowMotion);
			Assert.Equal(1f, Player.currentPitch);
			Assert.Equal(5f, Player.Gravity);
			Assert.Equal(1f, Player.jumpFactor);
			Assert.Equal(1f, Player.transform.localScale.y);
			EngineHost.Tap();
			RunTo(12);
			Assert.True(Player.IsFlyCharacter);
			NoErrors();
		}
		[Fact]
		public void J29_BeatVisualsFollowTheMusic()
		{
			float beat = 0;
			Action<float> probe = v => beat = v;
			BeatDetector.OnBeat += probe;
			try
			{
				// The menu's own music drives the logo.
				StartGame();
				Transform logo = Find("Logo").transform;
				EngineHost.Step(3);
				Assert.True(logo.localScale.x > 1.03f);

				Click("1");
				EngineHost.Run(2);
				Material tiles = Find("TileMapLighting").GetComponent<TileMapLighing>().tileMapMaterial;
				tk2dSprite white = Find("WhiteScreen").GetComponent<tk2dSprite>(), backdrop = Find("BeatBackdrop").GetComponent<tk2dSprite>();
				LevelManager level = LevelManager.instance;
				MeshRenderer[] bars = Find("Equalizer").GetComponentsInChildren<MeshRenderer>();
				ParticleSystem dust = Find("BeatParticles").GetComponent<ParticleSystem>();
				ParticleSystem[] smoke = Find("SmokeMachines").GetComponentsInChildren<ParticleSystem>();
				Transform coin = ((Coin[])UnityEngine.Object.FindObjectsOfType(typeof(Coin))).OrderBy(c => c.transform.position.x).Last().transform;
				MeshRenderer[] top = Find("Band15").GetComponentsInChildren<MeshRenderer>();
				int litInSilence = bars.Count(b => b.enabled), lit = 0;
				bool topDark = false;
				Assert.Equal(0f, white.color.a);
				Assert.DoesNotContain(smoke, s => s.isPlaying);

				// Up to the first music cue at 0.5 s, every frame against that frame's beat.
				ParticleSystem.Particle[] particles = new ParticleSystem.Particle[dust.maxParticles];
				float strongSize = 0, weakSize = 0, flash = 0;
				EngineHost.Tap();
				for (int i = 0; i < 25; i++)
				{
					EngineHost.Step();
					Assert.Equal(Mathf.Clamp(beat / 2, 0, 0.75f), tiles.color.a, 4);
					Assert.Equal(1 + beat / 2, coin.position.y, 3);
					Assert.Equal(Color.Lerp(level.StartColor, level.EndColor, beat), backdrop.color);
					flash = Math.Max(flash, beat > 0.8f ? white.color.a : 0);
					lit = Math.Max(lit, bars.Count(b => b.enabled));
					topDark |= top.All(b => !b.enabled);
					Assert.Equal(dust.maxParticles, dust.GetParticles(particles));
					if (beat > 1.5f)
					{
						strongSize = particles[0].size;
					}
					if (beat < 0.2f)
					{
						weakSize = particles[0].size;
					}
				}
				Assert.InRange(flash, 0.001f, 0.05f);
				Assert.True(lit > litInSilence);
				// The top band follows the spectrum too: the quiet highs leave it dark.
				Assert.True(topDark);
				Assert.True(strongSize > weakSize);
				Assert.Contains(smoke, s => s.isPlaying);

				// The cue at 1 s turns the backdrop's peak red; the one at 1.5 s restores the level's EndColor.
				EngineHost.Run(0.75f);
				Assert.Equal(Color.Lerp(level.StartColor, Color.red, beat), backdrop.color);
				EngineHost.Run(0.5f);
				Assert.Equal(Color.Lerp(level.StartColor, level.EndColor, beat), backdrop.color);
				NoErrors();
			}
			finally
			{
				BeatDetector.OnBeat -= probe;
			}
		}

		/// <summary>The example's play.txt through Program.Main: the printed status lines tell the story.</summary>
		[Fact]
		public void J30_TheStartPlaysLevelOneToTheFinish()
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "example", "play.txt")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			TextReader stdin = Console.In;
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			try
			{
				Console.SetIn(new StringReader(File.ReadAllText(Path.Combine(dir, "example", "play.txt"))));
				Console.SetOut(output);
				Example.Program.Main(new string[0]);
			}
			finally
			{
				Console.SetIn(stdin);
				Console.SetOut(stdout);
			}

			string[] status = output.ToString().Split('\n').Select(l => l.TrimEnd()).Where(l => l.StartsWith("[")).ToArray();
			Assert.Equal("[Menu] coins 0 | windows: none | map: 1 0% 2 locked 3 locked", status[0]);
			Assert.Contains(status, l => l.StartsWith("[LoaderLevel] coins 0 | windows: none | player x 0.0 y 1.0 stopped coins 0 attempt 1"));
			Assert.Contains(status, l => l.StartsWith("[LoaderLevel] coins 6 | windows: FinishWindow |") && l.EndsWith("| stars 3"));
			Assert.Equal("[Menu] coins 6 | windows: none | map: 1 3 stars 2 0% 3 locked", status.Last());
			// Back on the menu its music plays again.
			Assert.Same(((MusicManagerInit)UnityEngine.Object.FindObjectOfType(typeof(MusicManagerInit))).backgroundClip, MusicManager.GetMusicAudioSource().clip);
			Assert.True(MusicManager.IsPlay());
			NoErrors();
		}
	}
}
