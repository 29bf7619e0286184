/*
 * Applies a level element's effect to the player, a trampoline jump or a gravity flip, once per
 * level run: a trigger disables the collider and the LevelManager.Restart handler re-enables it.
 * For gravity reversers, Update pulses the arrow sprite while it is on screen.
 */
using UnityEngine;

public class AdditionalElements : MonoBehaviour {

	public ElementType type;
	public tk2dSprite ArrowSprite;

	private bool IsShrinking = false;
	private bool IsVisible = false;

	void Start()
	{
		LevelManager.Restart += LevelManager_Restart;
	}

	/// <summary>
	/// Also rewinds the trampoline's child animation to frame 0.
	/// </summary>
	void LevelManager_Restart ()
	{
		GetComponent<Collider2D>().enabled = true;
		if (type == ElementType.Trampoline)
		{
			transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().SetFrame(0);
		}
	}

	void OnDisable()
	{
		LevelManager.Restart -= LevelManager_Restart;
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag.Equals("Player"))
		{
			switch (type)
			{
				case ElementType.Trampoline:
					Trampoline(col.gameObject.GetComponent<PlayerController>());
				    transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play();
					break;
				case ElementType.GravityReverse:
					GravityReverse (col.gameObject.GetComponent<PlayerController>());
					break;
			}
			GetComponent<Collider2D>().enabled = false;
		}
	}

	private void Trampoline(PlayerController playerController)
	{
		// Raises jump height by 1.3 only around the Jumping call, then divides it back, so later
		// jumps keep the original height.
		playerController.JumpHeight *= 1.3f;
		playerController.Jumping(true);
		playerController.JumpHeight /= 1.3f;

		DailyQuest.IncreaseValue("dailyLongJumps");
	}

	private void GravityReverse(PlayerController playerController)
	{
		playerController.rigidbody2DComp.velocity = new Vector2(playerController.rigidbody2DComp.velocity.x, 0);
		playerController.gameObject.transform.localScale = new Vector3(playerController.gameObject.transform.localScale.x, -playerController.gameObject.transform.localScale.y,1);

		// Counts the quest only when the flip starts from a jumpFactor of about 1, for example 1
		// becoming -1.
		if (Mathf.Approximately(playerController.jumpFactor, 1))
		   DailyQuest.IncreaseValue("dailyGravityReverse");
		playerController.Gravity *=-1;
		playerController.jumpFactor *=-1;
		// Positive here means jumpFactor was negative before the flip, so a flip from 1 to -1
		// takes the else branch.
		if (playerController.jumpFactor>0)
		{
			BeatLinesAnimation.Animate("down", new Color(122/255f, 1, 23/255f, 140/255f));
		}
		else
		{
			GameManager.UnlockAchievement("360Degrees");
			BeatLinesAnimation.Animate("up", new Color(113/255f, 208/255f, 255, 140/255f));
		}
	}

	void Update()
	{
		if (IsVisible)
		{
			if (type == ElementType.GravityReverse)
			{
				// Pulses the arrow: it grows toward 1.2 until x exceeds 1.15, then shrinks toward
				// 0.8 until x falls below 0.85.
				if (!IsShrinking)
				{
					ArrowSprite.scale = Vector3.Lerp(ArrowSprite.scale, new Vector3(1.2f, 1.2f, 1.2f), Time.deltaTime* 5);
					IsShrinking |= ArrowSprite.scale.x > 1.15f;
				}
				else
				{
					ArrowSprite.scale = Vector3.Lerp(ArrowSprite.scale, new Vector3(0.8f, 0.8f, 0.8f), Time.deltaTime * 5);
					IsShrinking &= ArrowSprite.scale.x >= 0.85f;
				}
			}
		}
	}
	void OnBecameVisible()
	{
		IsVisible = true;
	}
	void OnBecameInvisible()
	{
		IsVisible = false;
	}
}
