using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The daily bonus asked of the time server stand-in at menu start, and the daily quests
	/// counted while playing and shown in the menu.
	/// </summary>
	public class DailyTests : Host
	{
		/// <summary>
		/// One fixed clock for the server's answer and the seeded prefs, so results never depend on
		/// the real date.
		/// </summary>
		static readonly DateTime Now = new DateTime(2024, 3, 10, 12, 0, 0);

		/// <summary>The time server stand-in answering Now; the game's fixed URL goes through it.</summary>
		static TimeServer Server()
		{
			TimeServer server = TimeServer.Start(0, () => Now);
			// Host sets the proxy to a closed port; this process-wide override sends the game's
			// request to this server, which works only because test parallelization is off.
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
			return server;
		}

		/// <summary>Steps frames (the request runs on a thread) until done, for up to 10 s.</summary>
		static void Until(Func<bool> done, string what)
		{
			Stopwatch clock = Stopwatch.StartNew();
			// Ten seconds of wall time, not frames, since the answer comes from another thread.
			while (!done() && clock.ElapsedMilliseconds < 10000)
			{
				// Stepping lets the game pick up the thread's result; the short sleep gives that
				// thread time to run.
				EngineHost.Step();
				Thread.Sleep(1);
			}
			// done is checked once more so a timeout fails with its reason rather than passing
			// silently.
			Assert.True(done(), "timed out waiting for " + what);
		}

		static void ServerAnswered()
		{
			// The tests take a log line with this prefix as the sign that the server has answered.
			Until(() => EngineHost.Log.Any(l => l.StartsWith("[ServerTime] Текущее время")), "the server time");
		}

		/// <summary>The last bonus, hoursAgo before Now, on day loginDays.</summary>
		static void LastBonus(int hoursAgo, int loginDays)
		{
			// For example, hoursAgo 25 and loginDays 4 put the last reward 25 hours before Now on
			// day 4.
			PlayerPrefsSerializer.Save("LastTimeBonusReward", Now.AddHours(-hoursAgo));
			PlayerPrefsSerializer.Save("LoginDays", loginDays);
		}

		static void Quests(params (string counter, int target)[] quests)
		{
			foreach ((string counter, int target) in quests)
			{
				// The target goes under the counter name plus "Target"; the count itself is read
				// back under the bare name.
				PlayerPrefsSerializer.Save(counter + "Target", target);
			}
		}

		static void Play(params string[] lines)
		{
			foreach (string line in lines)
			{
				// A false result means the script line could not run, so the test stops there.
				Assert.True(Program.Run(line));
			}
		}

		static int Saved(string key)
		{
			return PlayerPrefsSerializer.Load<int>(key);
		}

		static int Count(string analyticsEvent)
		{
			// Matches on the prefix only, so any payload counts: "DAILY_BONUS_REWARD" matches
			// "CustomEvent DAILY_BONUS_REWARD {days_count: 1}".
			return UnityEngine.Analytics.Analytics.Events.Count(e => e.StartsWith("CustomEvent " + analyticsEvent));
		}

		static string[] QuestLines()
		{
			return ((DailyQuest)UnityEngine.Object.FindObjectOfType(typeof(DailyQuest))).questTexts.Select(t => t.text).ToArray();
		}

		[Fact]
		public void J14_DailyBonusOnMenuStartAddsCoinsOnClose()
		{
			// 100 saved coins plus the 500 day-one bonus gives the 600 checked after collecting.
			PlayerPrefsSerializer.Save("Coins", 100);
			DailyBonusGUI window;
			using (Server())
			{
				StartGame();
				window = DailyController.instance.DailyBonusWindow;
				// Waits inside the using block so the server stays up until the window has opened.
				Until(() => window.gameObject.activeSelf, "the bonus window");
			}
			Assert.Equal(Now, DailyController.NTPTime);
			Assert.Contains("500", window.wonText.text);
			// Day sprites lit in this colour mark days reached; on day one only the first is lit.
			Assert.Equal(new Color(0.725f, 1f, 0f), window.daysSprite[0].color);
			Assert.NotEqual(new Color(0.725f, 1f, 0f), window.daysSprite[1].color);

			Click("CollectBonusButton");
			Assert.Equal(600, Saved("Coins"));
			Assert.Equal("600", GUIManager.instance.CoinsCouns_MainScreen.text);
			// 0.3 s lets the window finish closing before it is checked as inactive.
			EngineHost.Run(0.3f);
			Assert.False(window.gameObject.activeSelf);
			Assert.Equal(Now, PlayerPrefsSerializer.Load<DateTime>("LastTimeBonusReward"));
			Assert.Equal(1, Saved("LoginDays"));
			Assert.Contains("CustomEvent DAILY_BONUS_REWARD {days_count: 1}", UnityEngine.Analytics.Analytics.Events);
			NoErrors();
		}

		/// <summary>
		/// Exactly a day later the streak goes on up to day 5; a longer gap or the day after day 5
		/// starts over; the same day gives nothing.
		/// </summary>
		[Theory]
		[InlineData(25, 4, 5, 1500, 0)]
		[InlineData(49, 3, 1, 500, 3)]
		[InlineData(25, 5, 1, 500, 6)]
		[InlineData(23, 2, 2, 0, 0)]
		public void BonusDayFollowsTheLastReward(int hoursAgo, int loginDays, int day, int reward, int reset)
		{
			// Rows: 25 h on day 4 gives day 5 and 1500; 49 h on day 3 and 25 h on day 5 restart at
			// day 1, sending a reset event that reports 3 and 6; 23 h gives nothing and keeps day
			// 2.
			LastBonus(hoursAgo, loginDays);
			using (Server())
			{
				StartGame();
				ServerAnswered();
			}
			DailyBonusGUI window = DailyController.instance.DailyBonusWindow;
			Assert.Equal(reward > 0, window.gameObject.activeSelf);
			Assert.Equal(day, Saved("LoginDays"));
			string[] resets = UnityEngine.Analytics.Analytics.Events.Where(e => e.StartsWith("CustomEvent DAILY_BONUS_RESET")).ToArray();
			// Either no reset events or exactly one carrying the expected count.
			Assert.Equal(reset == 0 ? new string[0] : new[] { "CustomEvent DAILY_BONUS_RESET {days_count: " + reset + "}" }, resets);
			if (reward > 0)
			{
				Assert.Contains(reward.ToString(), window.wonText.text);
				// The number of lit day sprites equals the day reached.
				Assert.Equal(day, window.daysSprite.Count(s => s.color == new Color(0.725f, 1f, 0f)));
				Assert.Equal(Now, PlayerPrefsSerializer.Load<DateTime>("LastTimeBonusReward"));
			}
			else
			{
				// Without a reward the saved time is left as seeded.
				Assert.Equal(Now.AddHours(-hoursAgo), PlayerPrefsSerializer.Load<DateTime>("LastTimeBonusReward"));
			}
			NoErrors();
		}

		[Fact]
		public void DoubleBonusNeedsAVideo()
		{
			using (Server())
			{
				StartGame();
				ServerAnswered();
			}
			DailyBonusGUI window = DailyController.instance.DailyBonusWindow;
			Click("DoubleBonusButton");
			Assert.True(window.VideoNotAvailableWindow.activeSelf);
			// With no video loaded nothing is granted, not even the plain bonus.
			Assert.Equal(0, Saved("Coins"));
			Click("BonusVideoOkButton");
			Assert.False(window.VideoNotAvailableWindow.activeSelf);

			AdsManager.VideoLoaded = true;
			Click("DoubleBonusButton");
			// 1000 is the day-one 500 doubled.
			Assert.Equal(1000, Saved("Coins"));
			Assert.True(GUIManager.instance.DoubleRewardWindow.activeSelf);
			Assert.Equal(1, Count("DAILY_BONUS_DOUBLE_REWARD"));
			EngineHost.Run(0.3f);
			Assert.False(window.gameObject.activeSelf);
			Click("DoubleRewardOkButton");
			Assert.False(GUIManager.instance.DoubleRewardWindow.activeSelf);
			NoErrors();
		}

		[Fact]
		public void DesktopShowsTheBonusWithoutAds()
		{
			using (Server())
			{
				// On desktop the no-ads window is used in place of the usual one.
				StartGame(RuntimePlatform.WindowsPlayer);
				ServerAnswered();
			}
			DailyBonusGUI window = DailyController.instance.DailyBonusWindow_wo_ads;
			Assert.True(window.gameObject.activeSelf);
			Assert.False(DailyController.instance.DailyBonusWindow.gameObject.activeSelf);
			// 0.7 s lets the panel grow to full size before it is checked.
			EngineHost.Run(0.7f);
			Assert.Equal(Vector3.one, window.panel.transform.localScale);
			Click("CollectBonusButtonNoAds");
			Assert.Equal(500, Saved("Coins"));
			NoErrors();
		}

		[Fact]
		public void NoServerThreeTriesThenNothing()
		{
			// No server here, so every try hits the closed proxy port.
			StartGame();
			Until(() => EngineHost.Log.Count(l => l.StartsWith("[ServerTime] Ошибка")) == 3, "three failed tries");
			// Two more seconds show that no fourth try follows the third failure.
			EngineHost.Run(2);
			string[] tries = EngineHost.Log.Where(l => l.StartsWith("[ServerTime] Попытка")).ToArray();
			Assert.Equal(new[] { "[ServerTime] Попытка получения времени 1...", "[ServerTime] Попытка получения времени 2...", "[ServerTime] Попытка получения времени 3..." }, tries);
			Assert.Equal(3, EngineHost.Log.Count(l => l.StartsWith("[ServerTime] Ошибка")));
			Assert.False(DailyController.instance.DailyBonusWindow.gameObject.activeSelf);
			Assert.False(PlayerPrefs.HasKey("LastTimeBonusReward"));
			NoErrors();
		}

		[Fact]
		public void J15_DailyQuestsCountARunAndShowInTheMenu()
		{
			Quests(("dailyCoinsCount", 50), ("dailyLevelsComplete", 1), ("dailyStarsCount", 3));
			StartGame();
			// The scripted run collects 6 coins and finishes one level with 3 stars.
			Play("wait 3.5", "tap 1", "wait 2", "tap", "wait 3", "tap", "wait 3", "tap FinishMenuButton", "wait 2");

			Assert.Equal(6, Saved("dailyCoinsCount"));
			Assert.Equal(1, Saved("dailyLevelsComplete"));
			Assert.Equal(3, Saved("dailyStarsCount"));
			Assert.Contains("CustomEvent DAILY_QUESTS_dailyLevelsComplete_COMPLETED {level_index: 1}", UnityEngine.Analytics.Analytics.Events);
			GameObject badge = DailyController.instance.DailyQuestWarningBadge;
			Assert.True(badge.activeSelf);

			Click("DailyQuestButton");
			// Each line is the quest text, two spaces, then count/target.
			Assert.Equal(new[] { "COLLECT 50 COINS  6/50", "COMPLETE 1 LEVELS  1/1", "GET 3 STARS  3/3" }, QuestLines());
			Assert.False(badge.activeSelf);
			Assert.False(PlayerPrefsSerializer.Load<bool>("HasNewDailyQuests"));
			NoErrors();
		}

		[Fact]
		public void QuestCompletionIsReportedOnce()
		{
			Quests(("dailyCoinsCount", 2), ("dailyJetPackFly", 1));
			StartGame();
			// Three increments pass the target of 2, yet only one completion event is sent.
			for (int i = 0; i < 3; i++)
			{
				DailyQuest.IncreaseValue("dailyCoinsCount");
			}
			Assert.Equal(1, Count("DAILY_QUESTS_dailyCoinsCount_COMPLETED"));
			Assert.Equal(0, Count("DAILY_QUESTS_ALL_COMPLETED"));
			Assert.True(DailyQuest.IsShowInfoBar());
			Assert.Equal("DAILY QUEST COMPLETED!\nCOLLECT 2 COINS", GameObject.Find("QuestInfoText").GetComponent<tk2dTextMesh>().text);

			DailyQuest.IncreaseValue("dailyJetPackFly");
			// This increment goes past the jetpack target of 1; the all-completed event is still
			// sent only once.
			DailyQuest.IncreaseValue("dailyJetPackFly");
			Assert.Equal(1, Count("DAILY_QUESTS_ALL_COMPLETED"));
			// An unknown counter only logs a warning; NoErrors still passes.
			DailyQuest.IncreaseValue("dailyUnknown");
			Assert.Contains("Warning: [DailyQuest] Unknown counter dailyUnknown", EngineHost.Log);
			// The info bar hides after about 3 s.
			EngineHost.Run(3.1f);
			Assert.False(DailyQuest.IsShowInfoBar());
			NoErrors();
		}

		[Fact]
		public void NewDayBringsNewQuests()
		{
			Quests(("dailyCoinsCount", 50));
			// 40 of 50 coins and no new-quest flag; a last bonus 25 hours ago makes the server's
			// answer a new day.
			PlayerPrefsSerializer.Save("dailyCoinsCount", 40);
			PlayerPrefsSerializer.Save("HasNewDailyQuests", false);
			LastBonus(25, 1);
			using (Server())
			{
				StartGame();
				GameObject badge = DailyController.instance.DailyQuestWarningBadge;
				// The badge waits for the server's answer, not for menu start.
				Assert.False(badge.activeSelf);
				ServerAnswered();
				Assert.True(badge.activeSelf);
			}
			Assert.True(PlayerPrefsSerializer.Load<bool>("HasNewDailyQuests"));
			Assert.Equal(1, Count("DAILY_QUESTS_GET_NEW_QUESTS"));
			Assert.Equal(0, Saved("dailyCoinsCount"));

			Click("DailyQuestButton");
			string[] lines = QuestLines();
			Assert.All(lines, l => Assert.Contains("  0/", l));
			// Three distinct lines, each starting at zero.
			Assert.Equal(3, lines.Distinct().Count());
			NoErrors();
		}
	}
}
