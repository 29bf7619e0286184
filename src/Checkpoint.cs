/*
 * Records a respawn point the first time the player enters this trigger. It stores its position
 * shifted by (1, 0.2) in the GUI manager's TemporarySaver and plays the flag animations; a level
 * restart rewinds them and re-arms the trigger.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	bool activated = false;
	Animator anim;

	void Start()
	{
		anim = transform.GetChild(0).GetComponent<Animator>();
		LevelManager.Restart += LevelManager_Restart;
	}

	void LevelManager_Restart ()
	{
		transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().SetFrame(0);
		anim.SetTrigger("Restart");
		activated = false ;
	}

	void OnDisable()
	{
		LevelManager.Restart -= LevelManager_Restart;
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		// activated lets only the first entry count until the next Restart.
		if(col.gameObject.tag.Equals("Player") && !activated)
		{
			activated = true;
			TemporarySaver temporarySaver = LevelManager.GetGUIManager().temporarySaver;
			temporarySaver.CheckpointPosition = transform.position + new Vector3(1, 0.2f, 0);
			transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play();
			anim.SetTrigger("Play");
		}
	}
}
