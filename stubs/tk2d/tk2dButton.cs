// Stand-in for 2D Toolkit's tk2dButton: pressed and released by the controller navigation and by
// the button handlers. The pressed look is drawing, which the stand-ins do not rebuild.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public void PressButton()
	{
	}

	public void UnPressButton()
	{
	}
}
