/*
 * Fires smoke machines on strong beats. Beats above 0.7 call StartSmokeMachine, which moves the
 * first idle particle system beside the player and plays it. A static 0.5 s cooldown, counted down
 * in Update, limits how often that can happen, and a rotating queue of x offsets spreads the puffs
 * out.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmokeMachinesEffect : MonoBehaviour 
{
    Transform playerTransform; 

    public static SmokeMachinesEffect instance { get; private set; }

    private static float delay = 0.5f;

    private static Queue<int> queueOffsets;

    private ParticleSystem [] particleSystems;
    int systemCount;
    // Use this for initialization
    void Start()
    {
        instance = this;
        // Offsets are used in turn and put back at the end: 6, 12, 3, 15, 9, then 6 again.
        queueOffsets = new Queue<int>();
        queueOffsets.Enqueue(6);
        queueOffsets.Enqueue(12);
        queueOffsets.Enqueue(3);
        queueOffsets.Enqueue(15);
        queueOffsets.Enqueue(9);
        systemCount = transform.childCount;
        particleSystems = new ParticleSystem[systemCount];
        for (int i = 0; i < systemCount; i++)
        {
            particleSystems[i] = transform.GetChild(i).GetComponent<ParticleSystem>();
        }

        BeatDetector.OnBeat += BeatDetector_OnBeat;
    }

    void BeatDetector_OnBeat(float obj)
    {
        if(obj > 0.7f)
        StartSmokeMachine();
    }

    void Update()
    {
        if (delay >= 0)
        {
            delay -= Time.deltaTime;
        }
    }

    void OnDestroy()
    {
        BeatDetector.OnBeat -= BeatDetector_OnBeat;
    }

    public static void StartSmokeMachine()
    {
        // The player is looked up once, only after an object tagged Player exists; without one,
        // nothing plays.
        if (instance.playerTransform == null && GameObject.FindWithTag("Player") != null)
        {
            instance.playerTransform = LevelManager.GetPlayerTransform();
        }

        if (instance.playerTransform == null)
        {
            return;
        }

        if (delay <= 0)   
        {
        
            for (int i = 0; i < instance.systemCount; i++)
            {
                var particleSystem = instance.particleSystems[i];
                if (!particleSystem.isPlaying)
                {
                    int off = queueOffsets.Dequeue();
                    particleSystem.transform.position = new Vector3(instance.playerTransform.position.x + off, particleSystem.transform.position.y, particleSystem.transform.position.z);
                    particleSystem.Play();
                    queueOffsets.Enqueue(off);
                    break;
                }
            }

            // The cooldown restarts even when every system was busy and none played.
            delay = 0.5f;
        }
    }
}
