/*
 * Tints the attached sprite on every beat by blending from a start colour toward a current target
 * colour by the beat value. Other code can set or slowly fade that target through static calls on
 * the single stored instance. A fade only moves the target, so the visible change shows on the
 * following beats.
 */
using UnityEngine;

public class BackgroundBeat : MonoBehaviour
{
	public static BackgroundBeat instance { get; private set;}

	private Color StartColor;
	private Color MaxColor;
	private tk2dSprite sprite;
	private Color currentMaxColor;
	private Color lerpColor;
	private float currentLerpValue;
	private Color startLertColor;
	private bool isLerp = false;

	void Start()
	{
		instance = this;
		// Subscribed in Start and removed in OnDestroy, so a disable/enable cycle keeps this
		// object following the beat.
		BeatDetector.OnBeat += BeatDetector_OnBeat;
		sprite = GetComponent<tk2dSprite>();
		if (GameObject.FindWithTag("TileMap")) 
		{
			LevelManager levelManager = GameObject.FindWithTag("TileMap").GetComponent<LevelManager>();
			StartColor = levelManager.StartColor;
			MaxColor = levelManager.EndColor;
		} 
		else 
		{
			// Without a level object, MaxColor keeps its default value and only the start colour
			// is read from the sprite.
			StartColor = sprite.color;
		}
		currentMaxColor = MaxColor;
	}

	void OnDestroy()
	{
		BeatDetector.OnBeat -= BeatDetector_OnBeat;
	}

	void BeatDetector_OnBeat (float obj)
	{
		// Color.Lerp clamps the value to 0..1, so 0 gives StartColor, 1 gives the target and 0.5
		// lands halfway.
		sprite.color = Color.Lerp(StartColor, currentMaxColor, obj);
	}

	public static void ChangeBackgroundColor(Color color)
	{
		instance.ChangeColor(color);
	}
	public static void RestoreBackgroundColor()
	{
		instance.ChangeColor(instance.MaxColor);
	}
	public static void LerpBackgroundColor(Color color)
	{
		instance.ChangeColor(color, true);
	}

	void ChangeColor(Color color, bool lerp = false)
	{
		if (lerp) {
			lerpColor = color;
			isLerp = true;
			startLertColor = sprite.color;
		} else {
			currentMaxColor = color;
		}
	}

	void Update()
	{
		if (isLerp) 
		{
			// Dividing by 10 makes a fade take about ten seconds; the value is reset once it
			// passes 1 so the next fade starts from zero.
			currentLerpValue += Time.deltaTime/10;
			currentMaxColor = Color.Lerp(startLertColor, lerpColor, currentLerpValue);
			if (currentLerpValue > 1) 
			{
				currentLerpValue = 0;
				isLerp = false;
			}
		}
	}
}
