// Stand-in for 2D Toolkit's tk2dUIItem: a touchable UI item that, when clicked, sends its click
// method to sendMessageTarget with itself as the value. SimulateClick is how a tap on a button
// reaches Levels.LoadLevel, PauseMenu.UnPauseGame and the rest.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	/// The object whose components get the click message.
	public GameObject sendMessageTarget;

	/// Name of the method called on a click; empty sends nothing.
	public string SendMessageOnClickMethodName = "";

	/// <summary>
	/// Clicks the item as a tap would (nothing when the item is disabled); a target without that
	/// method is not an error.
	/// </summary>
	public void SimulateClick()
	{
		if (!enabled)
		{
			return;
		}
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
		{
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
