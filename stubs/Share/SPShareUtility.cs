// Stand-in for the share sheet plug-in's SPShareUtility: records and logs what would be shared.
using UnityEngine;

public class SPShareUtility
{
	/// Test hooks: how many times something was shared, and the last caption, message and image.
	public static int ShareCount;
	public static string LastCaption;
	public static string LastMessage;
	public static Texture2D LastImage;

	public static void ShareMedia(string caption, string message, Texture2D image)
	{
		ShareCount++;
		LastCaption = caption;
		LastMessage = message;
		LastImage = image;
		string size = image != null ? image.width + "x" + image.height : "none";
		Debug.Log("SPShareUtility", "Share \"" + caption + "\": " + message + " (image " + size + ")");
	}
}
