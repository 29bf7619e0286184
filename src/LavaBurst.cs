/*
 * On strong music beats, plays the animation of one random child burst and shows its renderer,
 * subject to a cooldown, while every frame all children scroll leftward and wrap around.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LavaBurst : MonoBehaviour
{
    public float Delay;
    private float currentDelay;

    public float MoveSpeed;

    void Start()
    {
        BeatDetector.OnBeat += BeatMusic;
    }

    void OnDestroy()
    {
        BeatDetector.OnBeat -= BeatMusic;
    }


    void BeatMusic(float value)
    {
        // Only beats above 0.5 trigger, and the cooldown drops by the frame delta only when a beat
        // arrives, not every frame.
        if(currentDelay <= 0 && value > 0.5)
        {
            currentDelay = Delay;
            var random = UnityEngine.Random.Range(0, transform.childCount);
            var anim = transform.GetChild(random).GetComponent<tk2dSpriteAnimator>();
            anim.Play();
            anim.GetComponent<MeshRenderer>().enabled = true;
        }

        currentDelay -= Time.deltaTime;
    }


    void Update ()
    {
	    for(int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            child.position -= new Vector3(Time.deltaTime * MoveSpeed, 0f, 0f);
            // Children passing x -12 jump back to x 21, a 33-unit loop travelled at MoveSpeed
            // units per second.
            if(child.position.x <= -12f)
            {
                child.position = new Vector3(21f, child.position.y, child.position.z);
            }
        }
	}
}
