// Stand-in for 2D Toolkit's tk2dBaseSprite: the base of every tk2d sprite, holding its colour,
// its mesh scale and the name of the sprite it shows. Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	/// Tint of the sprite; iTween's ColorTo fades its alpha.
	public Color color = Color.white;

	/// Scale of the sprite mesh, apart from the transform's scale.
	public Vector3 scale = Vector3.one;

	/// Name of the sprite shown, as last given to SetSprite.
	public string CurrentSpriteName { get; private set; }

	/// <summary>
	/// Shows the sprite of that name from the sprite's collection.
	/// </summary>
	public void SetSprite(string name)
	{
		CurrentSpriteName = name;
	}
}
