/*
 * Fetches the current time from a web time service shortly after start. It then compares that time
 * with the saved time of the last daily reward to update the login streak. When a new day has
 * begun, it shows the bonus window, flags new daily quests and schedules a reminder. A failed
 * request is retried for three attempts in total. The streak and the last reward time live in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class DailyController : MonoBehaviour
{
	public static DailyController instance {get; private set;}
	public static DateTime NTPTime;
	private DateTime LastTimeBonusReward;
	private int Days;
	public DailyBonusGUI DailyBonusWindow;
	public DailyBonusGUI DailyBonusWindow_wo_ads;
	public bool IsDebug = false;
	public GameObject DailyQuestWarningBadge;
	private int attempts = 1;
	void Awake()
	{
		instance = this;
		if(PlayerPrefs.HasKey("LoginDays"))
		{
			this.Days = PlayerPrefsSerializer.Load<int>("LoginDays");
		}
		else
		{
			this.Days = 1;
		}
	}
	void Start()
	{
		// Invoke delays the first request by about one frame's duration.
		Invoke("GetTimeNTP", Time.deltaTime);
		// The badge shows when the flag was saved as true or was never saved, as on a first run.
		if (PlayerPrefsSerializer.Load<bool>("HasNewDailyQuests") || !PlayerPrefs.HasKey("HasNewDailyQuests"))
		{
			DailyQuestWarningBadge.SetActive(true);
		}
		else
		{
			DailyQuestWarningBadge.SetActive(false);
		}
	}
	public static void GetTime()
	{
		instance.GetTimeNTP();
	}
	void GetTimeNTP()
	{
		string url = "http://melviza.net/studios/time.php";
		WWW www = new WWW(url);
		Debug.Log("ServerTime", "Попытка получения времени " + attempts + "...");
		StartCoroutine(WaitForRequest(www));
	}
	private IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			NTPTime = DateTime.Parse(www.text);
			// In debug mode the server time is replaced by system UTC plus three hours.
			if (IsDebug) NTPTime = DateTime.UtcNow.AddHours(3);
			Debug.Log("ServerTime", "Текущее время: " + NTPTime);
			Debug.Log("ServerTime", "Системное время: " + DateTime.UtcNow.AddHours(3));
			SetDaysCount();
		}
		else
		{
			// attempts starts at 1, so failures at attempts 1 and 2 retry and the failure at
			// attempt 3 stops.
			attempts++;
			Debug.Log("ServerTime", "Ошибка получения данных (" + www.url + "): " + www.error);
			if (attempts <= 3) GetTime();
		}
	}
	void SetDaysCount()
	{
		if(PlayerPrefs.HasKey("LastTimeBonusReward"))
		{
			LastTimeBonusReward = PlayerPrefsSerializer.Load<DateTime>("LastTimeBonusReward");
			// Whole-day difference: exactly one day extends the streak, more than one or the day
			// after day 5 resets it to 1, and any day or more grants a reward.
			if(NTPTime.Subtract(LastTimeBonusReward).Days == 1)
			{
				Days++;
			}
			// The day after day 5 the count resets to 1 and the reward is shown as day 1.
			if(NTPTime.Subtract(LastTimeBonusReward).Days > 1 || Days == 6)
			{
				Analytics.DailyBonusReset(Days);
				Days = 1;
			}
			// TimeSpan.Days truncates, so 23 hours since the last reward gives 0 and no reward;
			// with 0 days the streak is saved unchanged.
			if(NTPTime.Subtract(LastTimeBonusReward).Days > 0)
			{
				RewardBonus();
			}
		}
		else
		{
			// On a first run a reward is given with the stored or default day count.
			RewardBonus();
		}
		PlayerPrefsSerializer.Save("LoginDays", Days);
	}
	void RewardBonus()
	{
		DailyQuestWarningBadge.SetActive(true);
		PlayerPrefsSerializer.Save("HasNewDailyQuests", true);
		DailyQuest.ExternalInit();
		// Mobile platforms get DailyBonusWindow, others the _wo_ads window.
		if (GUIManager.IsMobilePlatform())
		{
			ShowRewardBonusWindow();
		}
		else
		{
			ShowRewardBonusWindow_wo_ads();
		}
		// 86400 seconds schedules the reminder one day ahead.
		NativePlugin.Instance.ShowNotification("Get your daily bonus!", 86400, "Beat Rush", string.Empty);
		// The next reward is measured from this moment, so it needs 24 full hours, not a new
		// calendar day.
		PlayerPrefsSerializer.Save("LastTimeBonusReward", NTPTime);
	}
	void ShowRewardBonusWindow()
	{
		this.DailyBonusWindow.Days = Days;
		this.DailyBonusWindow.transform.localScale = Vector3.zero;
		this.DailyBonusWindow.gameObject.SetActive(true);
		iTween.ScaleTo(this.DailyBonusWindow.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.6f, "easetype", iTween.EaseType.easeOutBounce, "islocal", true, "includechildren", false));
	}
	void ShowRewardBonusWindow_wo_ads()
	{
		this.DailyBonusWindow_wo_ads.Days = Days;
		this.DailyBonusWindow_wo_ads.gameObject.SetActive(true);
		this.DailyBonusWindow_wo_ads.panel.transform.localScale = Vector3.zero;
		this.DailyBonusWindow_wo_ads.panel.gameObject.SetActive(true);
		// This window pops up its panel rather than its root object, from scale 0 to 1 with a
		// bounce over 0.6 seconds.
		iTween.ScaleTo(this.DailyBonusWindow_wo_ads.panel, iTween.Hash("scale", Vector3.one, "time", 0.6f, "easetype", iTween.EaseType.easeOutBounce, "islocal", true, "includechildren", false));
	}
}
