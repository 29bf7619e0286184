using UnityEngine;

/// <summary>
/// The day's quests: each is one of the counters the game raises with a target to reach. The state
/// is static and kept in PlayerPrefs (each counter under its own name, its target under name +
/// "Target", 0 when it is not one of the day's quests), so the static calls work in any scene; the
/// window and the quest-completed bar need a DailyQuest object on an active object.
/// </summary>
public class DailyQuest : MonoBehaviour
{
	public GameObject window;
	/// <summary>
	/// One line per quest of the day.
	/// </summary>
	public tk2dTextMesh[] questTexts;
	/// <summary>
	/// Shown for a while when a quest is completed; its first text mesh gets the quest.
	/// </summary>
	public GameObject infoBar;

	static readonly string[] Counters = { "dailyCoinsCount", "dailyJetPackFly", "dailyLongJumps", "dailyGravityReverse", "dailyLevelsComplete", "dailyStarsCount" };
	// Smallest and largest target of each counter, in the same order.
	static readonly int[] MinTargets = { 50, 1, 3, 2, 1, 3 };
	static readonly int[] MaxTargets = { 150, 3, 10, 6, 3, 9 };
	const int QuestsPerDay = 3;
	const float InfoBarTime = 3f;
	// Marks the prefs the static state was read from; once they are cleared it is read again.
	const string LoadedKey = "DailyQuestsLoaded";
	const string ShownKey = "DailyQuestsShown";

	static DailyQuest instance;
	static int[] values;
	static int[] targets;
	static int shownCount;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Counts one more; a quest reaching its target is reported once, and so is the last one.
	/// </summary>
	public static void IncreaseValue(string name)
	{
		Load();
		int index = System.Array.IndexOf(Counters, name);
		if (index < 0)
		{
			Debug.LogWarning("DailyQuest", "Unknown counter " + name);
			return;
		}

		values[index]++;
		if (targets[index] > 0 && values[index] == targets[index])
		{
			Analytics.DailyQuestsCompleted(name, LevelIndex());
			ShowInfoBar(index);
			if (AllCompleted())
			{
				Analytics.DailyQuestsAllCompleted();
			}
		}
	}

	public static void SaveAllParamsInPlayerPrefs()
	{
		Load();
		for (int i = 0; i < Counters.Length; i++)
		{
			PlayerPrefsSerializer.Save(Counters[i], values[i]);
			PlayerPrefsSerializer.Save(Counters[i] + "Target", targets[i]);
		}
	}

	/// <summary>
	/// A new day: three counters chosen at random, each with a random target, all from zero.
	/// </summary>
	public static void ExternalInit()
	{
		Load();
		for (int i = 0; i < Counters.Length; i++)
		{
			values[i] = 0;
			targets[i] = 0;
		}
		for (int chosen = 0; chosen < QuestsPerDay; )
		{
			int i = Random.Range(0, Counters.Length);
			if (targets[i] == 0)
			{
				targets[i] = Random.Range(MinTargets[i], MaxTargets[i] + 1);
				chosen++;
			}
		}
		SaveAllParamsInPlayerPrefs();
		Analytics.DailyQuestsGetNewQuests();
	}

	/// <summary>
	/// Shows each quest with its progress, e.g. "COLLECT 100 COINS  40/100", and clears the
	/// new-quests badge.
	/// </summary>
	public static void ShowDailyQuestsWindow()
	{
		Load();
		shownCount++;
		PlayerPrefsSerializer.Save(ShownKey, shownCount);
		PlayerPrefsSerializer.Save("HasNewDailyQuests", false);
		if (DailyController.instance != null && DailyController.instance.DailyQuestWarningBadge != null)
		{
			DailyController.instance.DailyQuestWarningBadge.SetActive(false);
		}

		if (instance != null)
		{
			int line = 0;
			for (int i = 0; i < Counters.Length && line < instance.questTexts.Length; i++)
			{
				if (targets[i] > 0)
				{
					instance.questTexts[line++].text = QuestText(i) + "  " + Mathf.Min(values[i], targets[i]) + "/" + targets[i];
				}
			}
			for (; line < instance.questTexts.Length; line++)
			{
				instance.questTexts[line].text = string.Empty;
			}
			instance.window.SetActive(true);
		}

		Analytics.DailyQuestsPopupShown(shownCount);
	}

	/// <summary>
	/// For the window's close button.
	/// </summary>
	public void HideDailyQuestsWindow()
	{
		window.SetActive(false);
	}

	public static bool IsShowInfoBar()
	{
		return instance != null && instance.infoBar != null && instance.infoBar.activeSelf;
	}

	static void ShowInfoBar(int index)
	{
		if (instance == null || instance.infoBar == null)
		{
			return;
		}
		instance.infoBar.SetActive(true);
		tk2dTextMesh text = instance.infoBar.GetComponentInChildren<tk2dTextMesh>();
		if (text != null)
		{
			text.text = LocalizationText.GetText("dailyQuestCompleted", "Daily quest completed!") + "\n" + QuestText(index);
		}
		instance.CancelInvoke();
		instance.Invoke("HideInfoBar", InfoBarTime);
	}

	void HideInfoBar()
	{
		infoBar.SetActive(false);
	}

	static string QuestText(int index)
	{
		return LocalizationText.GetText(Counters[index], Counters[index]).Replace("$$", targets[index].ToString());
	}

	static bool AllCompleted()
	{
		for (int i = 0; i < Counters.Length; i++)
		{
			if (values[i] < targets[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The level being played, or 0 outside a level.
	/// </summary>
	static int LevelIndex()
	{
		GameObject tileMap = GameObject.FindWithTag("TileMap");
		int level;
		if (tileMap == null || !int.TryParse(tileMap.name, out level))
		{
			return 0;
		}
		return level;
	}

	static void Load()
	{
		if (values != null && PlayerPrefs.HasKey(LoadedKey))
		{
			return;
		}
		values = new int[Counters.Length];
		targets = new int[Counters.Length];
		for (int i = 0; i < Counters.Length; i++)
		{
			values[i] = PlayerPrefsSerializer.Load<int>(Counters[i]);
			targets[i] = PlayerPrefsSerializer.Load<int>(Counters[i] + "Target");
		}
		shownCount = PlayerPrefsSerializer.Load<int>(ShownKey);
		PlayerPrefs.SetInt(LoadedKey, 1);
	}
}
