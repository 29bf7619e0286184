/*
 * Holds a shared 0.2 second delay flag that StartDelay raises and an Invoke clears.
 */
using UnityEngine;

public class ButtonController : MonoSingleton<ButtonController>
{
	public static bool delay = false;
	public static void StartDelay()
	{
		Debug.Log("start");
		// Calls made while the flag is set do not extend it.
		if (!IsDelay())
		{
			delay = true;
			Instance.Invoke("ResetDelay", 0.2f);
		}
	}

	void ResetDelay()
	{
		Debug.Log("reset");
		delay = false;
	}

	public static bool IsDelay()
	{
		return delay;
	}
}
