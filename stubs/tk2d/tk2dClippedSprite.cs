// Stand-in for 2D Toolkit's tk2dClippedSprite: a sprite drawn only inside a clip rectangle, the
// progress bar's fill.
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
	/// Top right corner of the clip rectangle, 0..1 of the sprite; (1, 1) shows it all.
	public Vector2 clipTopRight = new Vector2(1, 1);
}
