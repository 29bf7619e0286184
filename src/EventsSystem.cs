/*
 * Fires level-authored music events in sync with the playing track and forwards named effect calls
 * to static effect classes. Start looks up the level's LevelManager and event list and takes the
 * shared music AudioSource from MusicManager. Update finds the tagged player lazily and, while the
 * player reports a running game, compares each event's position with the track's current sample.
 * Matching events send their actions to the level's event-system object, then a short frame
 * cooldown keeps the same event from firing again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventsSystem : MonoBehaviour
{
    /// <summary>
    /// Number of frames that event checks stay suspended after a firing; with 2, checking resumes
    /// on the third frame.
    /// </summary>
    private const int startFrames = 2;

    private LevelManager levelManager;
	
	private PlayerController playerController;
	
    private AudioSource audioSource;
    /// <summary>
    /// Shares the list held by the level's MusicEvents component, so edits made through either
    /// reference are seen by both.
    /// </summary>
    private List<Events> eventsList = new List<Events>();

	private int currentFrames;
    /// <summary>
    /// True during the cooldown after at least one action has fired.
    /// </summary>
    private bool execute;

	// Use this for initialization
	public void Start ()
    {
		InitActions();
	}
	
	// Update is called once per frame
	public void Update ()
    {
		// The player may spawn after this component starts, so the lookup repeats each frame until
		// a tagged object is found.
		if(playerController == null && GameObject.FindWithTag("Player") != null)
		{
			playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
		}
		
        if(playerController != null && playerController.IsGame)
        {
            ExecuteMusicActions();
        }
	}

    private void InitActions()
    {
        // Requires a TileMap-tagged object that carries a LevelManager. MusicManager.Instance
        // creates a manager if none exists yet.
        GameObject tileMap = GameObject.FindWithTag("TileMap");

        levelManager = tileMap.GetComponent<LevelManager>();
		
		audioSource = MusicManager.Instance.MusicSource;

        eventsList = levelManager.musicEvents.eventsList;

		currentFrames = startFrames;
    }

    private void ExecuteMusicActions()
    {
        if(!execute)
        {
            for(int i = 0; i < eventsList.Count; i++)
            {
                // Positions are in samples. A match is within 999 samples either side; at 44100 Hz
                // that is about 23 ms, wide enough to catch an event between two frames.
                if(Math.Abs(eventsList[i].position - audioSource.timeSamples) < 1000)
                {
                    for(int j = 0; j < eventsList[i].actions.Count; j++)
                    {
                        eventsList[i].actions[j].LaunchEvent(levelManager.eventSystem.gameObject);
                        // Set only when an action actually runs, so an event with no actions
                        // triggers no cooldown.
                        execute = true;
                    }
                }
            }
        }
        else
        {
			// The cooldown ends on the frame where the counter reaches 0; the counter is then
			// refilled for the next firing.
			currentFrames--;
			
			if(currentFrames == 0)
			{
				execute = false;
				currentFrames = startFrames;
			}
        }
    }

    #region Events

    /// <summary>
    /// Each wrapper takes at most one parameter, matching the single value Actions.LaunchEvent
    /// passes through SendMessage.
    /// </summary>
    public void BeatLinesDownAnimation(Color color)
    {
        BeatLinesAnimation.Animate("down", color);
    }

    public void BeatLinesUpAnimation(Color color)
    {
        BeatLinesAnimation.Animate("up", color);
    }

	public void WhiteScreen(float alpha)
	{
		WhiteScreenEffect.WhiteScreen(alpha);
	}

	public void ScreenShake()
	{
		ScreenShakeEffect.ScreenShake();
	}
	
    public void ChangeBackgroundColor(Color color)
    {
        BackgroundBeat.ChangeBackgroundColor(color);
    }
    public void RestoreBackgroundColor()
    {
        BackgroundBeat.RestoreBackgroundColor();
    }
    public void LerpBackgroundColor(Color color)
    {
        BackgroundBeat.LerpBackgroundColor(color);
    }
    public void Smoke()
    {
        SmokeMachinesEffect.StartSmokeMachine();
    }
    public void FullScreenFX_Start(Color color)
    {
        FullScreenColorFX.StartFX(color);
    }
    public void FullScreenFX_SetTime(float time)
    {
        FullScreenColorFX.SetTime(time);
    }

    public void PlayShake(float alpha)
    {
        FullScreenColorFX.PlayShake(alpha);
    }
    public void StopShake()
    {
        FullScreenColorFX.StopShake();
    }
    public void Shake_setLertTime(float value)
    {
        FullScreenColorFX.SetLerpTime(value);
    }
    #endregion Events
}
