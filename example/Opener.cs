using UnityEngine;

namespace Example
{
	/// <summary>
	/// Stands in for the button events wired in the engine's inspector that open and close a
	/// window or go to another screen; the game's scripts have no method of their own for these taps.
	/// </summary>
	public class Opener : MonoBehaviour
	{
		public GameObject window;
		public GameObject from;

		void Open(tk2dUIItem item)
		{
			window.SetActive(true);
		}

		void Close(tk2dUIItem item)
		{
			window.SetActive(false);
		}

		/// <summary>Moves the camera to the window's screen and hands it the controller.</summary>
		void Go(tk2dUIItem item)
		{
			Vector3 camera = Camera.main.transform.position;
			Camera.main.transform.position = new Vector3(window.transform.position.x, camera.y, camera.z);
			tvOSController.ChangeController(window, from);
		}
	}
}
