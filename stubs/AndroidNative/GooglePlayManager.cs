// Stand-in for the Android Native plug-in's GooglePlayManager (Google Play Games achievements):
// unlocked achievements are kept and listed; a load always succeeds; a reset clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	/// Raised when LoadAchievements has finished.
	public static event Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };

	private readonly List<GPAchievement> achievements = new List<GPAchievement>();

	/// The achievements unlocked so far.
	public List<GPAchievement> Achievements
	{
		get { return achievements; }
	}

	public void LoadAchievements()
	{
		Debug.Log("GooglePlayManager", "Loaded " + achievements.Count + " achievements");
		ActionAchievementsLoaded(new GooglePlayResult(true));
	}

	/// <summary>
	/// Unlocks the achievement with that id (once; unlocking it again changes nothing).
	/// </summary>
	public void UnlockAchievementById(string id)
	{
		foreach (GPAchievement achievement in achievements)
		{
			if (achievement.Id == id)
			{
				Debug.Log("GooglePlayManager", "Achievement already unlocked: " + id);
				return;
			}
		}
		achievements.Add(new GPAchievement(id, id, "", GPAchievementType.TYPE_STANDARD, GPAchievementState.STATE_UNLOCKED, 0, 0));
		Debug.Log("GooglePlayManager", "Achievement unlocked: " + id);
	}

	public void ResetAllAchievements()
	{
		achievements.Clear();
		Debug.Log("GooglePlayManager", "All achievements reset");
	}
}
