using UnityEngine;

namespace Example
{
	/// <summary>
	/// Stands in for the button events wired in the engine's inspector that open and close a
	/// window; the game's scripts have no method of their own for these taps.
	/// </summary>
	public class Opener : MonoBehaviour
	{
		public GameObject window;

		void Open(tk2dUIItem item)
		{
			window.SetActive(true);
		}

		void Close(tk2dUIItem item)
		{
			window.SetActive(false);
		}

		void ShowDailyQuests(tk2dUIItem item)
		{
			DailyQuest.ShowDailyQuestsWindow();
		}
	}
}
