/*
 * Animates a character built from several tk2d sprite animators plus a child Animator.
 * ChangeAnimation plays a per-part clip on every part and sets the Animator's Run flag only for
 * the Run clip. PauseAnimation pauses or resumes every part, and JetPack switches to the JetPack
 * clip before showing or hiding the jetpack object.
 */
using UnityEngine;
using System.Text;

public class Character : MonoBehaviour
{
	public tk2dSpriteAnimator[] AnimatedParts;
	public GameObject Head;
	public GameObject JetPackObject;
	public tk2dSprite Hair;
	public tk2dSprite Jacket;
	public tk2dSprite Shirt;
	public tk2dSprite Pants;
	public tk2dSprite Boots;

	private Animator animator;
	private string currentAnimation;
	private GameObject character;

	void Start ()
	{
		character = transform.GetChild(0).gameObject;
		// The Animator sits on the first child of the first child; Start must run before
		// ChangeAnimation uses it.
		animator = transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Animator>();
	}

	public void ChangeAnimation (string ClipName)
	{
		// The requested name is stored only once the character is active, so a call skipped for an
		// inactive character is retried with the same name.
		if (currentAnimation == ClipName) 
		{
			return;
		}
		if (AnimatedParts [0].CurrentClip.name == ClipName) 
		{
			return;
		}
		if (!character.activeSelf) 
		{
			return;
		}
		currentAnimation = ClipName;
		foreach (tk2dSpriteAnimator PlayerAnimation in AnimatedParts) 
		{
			// Each part plays a clip named after the request and its own name; "Run" on a part
			// named Legs plays "Run/Legs".
			StringBuilder str = new StringBuilder (ClipName);
			str.Append ("/");
			str.Append (PlayerAnimation.name);
			PlayerAnimation.Play (str.ToString ());
		}
		if (ClipName == "Run") 
		{
			animator.SetBool("Run", true);
		} 
		else 
		{
			animator.SetBool("Run", false);
		}
	}

	public void PauseAnimation(bool Pause)
	{
		foreach (tk2dSpriteAnimator PlayerAnimation in AnimatedParts) 
		{
			if(Pause)
			{
				PlayerAnimation.Pause();
			}
			else 
			{
				PlayerAnimation.Resume();
			}
		}
	}

	public void JetPack(bool Active)
	{
		if (Active) 
		{
			ChangeAnimation ("JetPack");	
		}
		// Turning the jetpack off keeps the current clip, so the caller picks the next animation.
		JetPackObject.SetActive(Active);
	}
}
