// Stand-in for the game's ad service bridge (interstitials and rewarded videos). No ad network is
// here: no rewarded video is loaded unless a test loads one, and interstitials are only recorded.
using System.Collections.Generic;
using UnityEngine;

public static class AdsManager
{
	/// PlayerPrefs key that keeps "no ads" bought.
	private const string NoAdsKey = "NoAds";

	/// Test hook: a rewarded video is ready to watch (used up when watched). Nothing in the game
	/// sets it.
	public static bool VideoLoaded;

	/// Test hook: the interstitials shown, in order.
	public static readonly List<AdsTag> InterstitialsShown = new List<AdsTag>();

	/// True once DisableAds was called (kept in PlayerPrefs).
	public static bool AdsDisabled
	{
		get { return PlayerPrefs.GetInt(NoAdsKey, 0) == 1; }
	}

	/// <summary>
	/// Shows a rewarded video when one is loaded and hands on to the game's reward for that place;
	/// false when no video is available.
	/// </summary>
	public static bool ShowRewardedVideoAds(RewardVideoPlace place)
	{
		if (!VideoLoaded)
		{
			Debug.Log("AdsManager", "No rewarded video available (" + place + ")");
			return false;
		}
		VideoLoaded = false;
		Debug.Log("AdsManager", "Rewarded video watched (" + place + ")");
		switch (place)
		{
			case RewardVideoPlace.Shop:
				Shop.instance.ShowRewardAd();
				break;
			case RewardVideoPlace.DailyBonus:
				DailyBonusGUI.instance.DoubleReward();
				break;
			case RewardVideoPlace.Checkpoint:
				GameOverWindowGUI.RestoreFromCheckpointAfterWatchedVideo();
				break;
		}
		return true;
	}

	/// <summary>
	/// Shows an interstitial ad, unless ads were disabled.
	/// </summary>
	public static void ShowInterstitialAds(AdsTag tag)
	{
		if (AdsDisabled)
		{
			Debug.Log("AdsManager", "Ads disabled, no interstitial (" + tag + ")");
			return;
		}
		InterstitialsShown.Add(tag);
		Debug.Log("AdsManager", "Interstitial shown (" + tag + ")");
	}

	/// <summary>
	/// Stops all interstitials from now on (the "no ads" purchase).
	/// </summary>
	public static void DisableAds()
	{
		PlayerPrefs.SetInt(NoAdsKey, 1);
		Debug.Log("AdsManager", "Ads disabled");
	}
}
