/*
 * Drives a full-screen sprite's color through one scene instance set in Awake. StartFX flashes a
 * color and fades its alpha to zero over timeFX. PlayShake tweens an alpha value from zero to a
 * target over lerpTime and plays an animation until StopShake clears it.
 */
using System.Linq;
using UnityEngine;

public class FullScreenColorFX : MonoBehaviour
{
	public static FullScreenColorFX Instance { get; private set; }

	tk2dSprite sprite;
	public bool playAnim;
	private float timeFX = 1;
	public Color colorFX = Color.white;
	public Animation anim;
	public float alpha = 0;
	float lerpTime = 1;

	public void Awake()
	{
		Instance = this;
		sprite = GetComponent<tk2dSprite>();
	}

	public void Update()
	{
		if (playAnim)
		{
			// Subtracting 1 - alpha from the alpha channel turns an opaque colorFX into one with
			// opacity alpha, so alpha 0.4 gives 0.4.
			Instance.sprite.color = colorFX - new Color(0, 0, 0, 1 - alpha);
		}
	}

	public static void StartFX(Color color)
	{
		Instance.sprite.color = color;
		iTween.ColorTo(Instance.gameObject, iTween.Hash("a", 0,
						"time", Instance.timeFX));
	}

	public static void PlayShake(float alpha)
	{
		// A shake that is already running ignores new calls until StopShake.
		if (Instance.playAnim)
			return;
		iTween.ValueTo(Instance.gameObject, iTween.Hash("from", 0f, "to", alpha, 
			"time", Instance.lerpTime, "onupdate", "UpdateAlpha", 
			"onupdatetarget", Instance.gameObject));	
		Instance.alpha = alpha;
		Instance.playAnim = true;
		Instance.anim.enabled = true;
		Instance.anim.Play();
	}

	public void UpdateAlpha(float value)
	{
		Instance.alpha = value;
	}

	public static void SetLerpTime(float lerpTime)
	{
		Instance.lerpTime = lerpTime;
	}

	public static void StopShake()
	{
		Instance.playAnim = false;
		Instance.anim.Stop();
		Instance.anim.enabled = false;
		// Leaves the sprite white and fully transparent.
		Instance.sprite.color = new Color(1, 1, 1, 0);
	}


	public static void SetTime(float time)
	{
		Instance.timeFX = time;
	}

}
