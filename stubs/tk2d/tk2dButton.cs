// Stand-in for 2D Toolkit's tk2dButton: the pressed look of a button, pressed and released by the
// controller navigation and by the button handlers.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	/// True between PressButton and UnPressButton.
	public bool IsPressed
	{
		get { return isPressed; }
	}

	private bool isPressed;

	public void PressButton()
	{
		isPressed = true;
	}

	public void UnPressButton()
	{
		isPressed = false;
	}
}
