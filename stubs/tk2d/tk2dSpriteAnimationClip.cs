// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named run of sprite frames played at a
// frame rate, looping or once.
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once
	}

	public string name;

	/// Sprite name shown on each frame.
	public string[] frames = new string[0];

	/// Frames per second.
	public float fps = 30;

	public WrapMode wrapMode = WrapMode.Loop;
}
