/*
 * Logs at start whether the Steam manager initialized, skipping both messages on mobile platforms.
 */
using UnityEngine;

public class Steam : MonoBehaviour
{

	void Start ()
	{
		if (!GUIManager.IsMobilePlatform () && SteamManager.Initialized) {
			Debug.Log ("Steam", "Steam is initialized! :)");
		} else {
			if (!GUIManager.IsMobilePlatform ()) {
				Debug.Log ("Steam don't work :(");
			}
		}
	}
}
