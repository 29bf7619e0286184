// Stand-in for 2D Toolkit's tk2dTextMesh: a text label with colour, anchor, scale and the
// localization key the game sets on it. Nothing is drawn; bounds are estimated from the string.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	/// Estimated width of one character and height of one line, in font units before scale.
	private const float CharWidth = 0.5f;
	private const float LineHeight = 1f;

	public string text = "";

	public Color color = Color.white;

	/// Where the text sits around the object's position.
	public TextAnchor anchor = TextAnchor.LowerLeft;

	public Vector3 scale = Vector3.one;

	/// Most characters the mesh shows.
	public int maxChars = 16;

	/// Localization key of the text, so a language change can look it up again.
	public string key;

	/// <summary>
	/// Local bounds the string would take with this mesh's scale and anchor: each character
	/// CharWidth wide, each line LineHeight high.
	/// </summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = (str ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			if (line.Length > longest)
			{
				longest = line.Length;
			}
		}
		float width = longest * CharWidth * scale.x;
		float height = lines.Length * LineHeight * scale.y;

		// The anchor names the point of the text box at the object's position.
		float x = 0;
		float y = 0;
		switch (anchor)
		{
			case TextAnchor.UpperLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.LowerLeft:
				x = width / 2f;
				break;
			case TextAnchor.UpperRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.LowerRight:
				x = -width / 2f;
				break;
		}
		switch (anchor)
		{
			case TextAnchor.UpperLeft:
			case TextAnchor.UpperCenter:
			case TextAnchor.UpperRight:
				y = -height / 2f;
				break;
			case TextAnchor.LowerLeft:
			case TextAnchor.LowerCenter:
			case TextAnchor.LowerRight:
				y = height / 2f;
				break;
		}
		return new Bounds(new Vector3(x, y, 0), new Vector3(width, height, 0));
	}
}
