// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays clips by name, counting frames over time
// and showing each frame's sprite name on the object's tk2d sprite. The host gives it its clips
// (Library, or AddClip).
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// The clips this animator can play; the first is the default clip.
	public List<tk2dSpriteAnimationClip> Library = new List<tk2dSpriteAnimationClip>();

	private tk2dSpriteAnimationClip currentClip;
	private float clipTime;
	private int currentFrame;
	private bool playing;
	private bool paused;

	/// <summary>
	/// The clip last played or set; before that the default clip (null without clips).
	/// </summary>
	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip ?? DefaultClip; }
	}

	public int CurrentFrame
	{
		get { return currentFrame; }
	}

	private tk2dSpriteAnimationClip DefaultClip
	{
		get { return Library != null && Library.Count > 0 ? Library[0] : null; }
	}

	/// <summary>
	/// Host hook: adds a clip whose frames are named "clipName/0", "clipName/1", ...
	/// </summary>
	public tk2dSpriteAnimationClip AddClip(string clipName, int frameCount, float fps, bool loop = true)
	{
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = clipName;
		clip.frames = new string[frameCount];
		for (int i = 0; i < frameCount; i++)
		{
			clip.frames[i] = clipName + "/" + i;
		}
		clip.fps = fps;
		clip.wrapMode = loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
		if (Library == null)
		{
			Library = new List<tk2dSpriteAnimationClip>();
		}
		Library.Add(clip);
		return clip;
	}

	/// <summary>
	/// Plays the current clip (the default one at first) from its first frame.
	/// </summary>
	public void Play()
	{
		Play(CurrentClip);
	}

	/// <summary>
	/// Plays the clip of that name from its first frame; an unknown name is logged and ignored.
	/// </summary>
	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			Debug.LogError("tk2dSpriteAnimator", "Unable to find clip named '" + name + "' on " + this.name);
			return;
		}
		Play(clip);
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	/// <summary>
	/// Shows that frame of the current clip (wrapping past the end) without starting or stopping.
	/// </summary>
	public void SetFrame(int frame)
	{
		if (currentClip == null)
		{
			currentClip = DefaultClip;
		}
		if (currentClip == null || currentClip.frames.Length == 0)
		{
			return;
		}
		int count = currentClip.frames.Length;
		currentFrame = ((frame % count) + count) % count;
		clipTime = currentFrame;
		ShowFrame();
	}

	private tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (Library == null)
		{
			return null;
		}
		foreach (tk2dSpriteAnimationClip clip in Library)
		{
			if (clip != null && clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}

	private void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null)
		{
			return;
		}
		currentClip = clip;
		clipTime = 0;
		currentFrame = 0;
		playing = clip.frames.Length > 0;
		paused = false;
		ShowFrame();
	}

	/// Advances the playing clip by the frame time.
	protected internal override void EngineUpdate(float deltaTime)
	{
		if (!playing || paused || currentClip == null)
		{
			return;
		}
		int count = currentClip.frames.Length;
		if (count == 0)
		{
			playing = false;
			return;
		}
		clipTime += deltaTime * currentClip.fps;
		int frame = (int)Math.Floor(clipTime);
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			frame %= count;
		}
		else if (frame >= count)
		{
			// A Once clip stops on its last frame.
			frame = count - 1;
			playing = false;
		}
		if (frame != currentFrame)
		{
			currentFrame = frame;
			ShowFrame();
		}
	}

	private void ShowFrame()
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null && currentClip != null && currentFrame < currentClip.frames.Length)
		{
			sprite.SetSprite(currentClip.frames[currentFrame]);
		}
	}
}
