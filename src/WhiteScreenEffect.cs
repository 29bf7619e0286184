/*
 * Flashes a white overlay. Beats above 0.8 set it to alpha 0.05 and fade it to 0 over 0.1 s, while
 * WhiteScreen jumps to a given alpha in 0.01 s before the same fade.
 */
using UnityEngine;

public class WhiteScreenEffect : MonoBehaviour 
{
    public static WhiteScreenEffect instance 
    { get; private set; }

    tk2dSprite sprite;

    // Use this for initialization
    void Start()
    {
        instance = this;
        sprite = GetComponent<tk2dSprite>();
        BeatDetector.OnBeat += BeatDetector_OnBeat;
    }

    void BeatDetector_OnBeat(float obj)
    {
        if (obj > 0.8f)
        {
            sprite.color = new Color(1f, 1f, 1f, 0.05f);
            WhiteScreen_restore();
        }
    }

    void OnDestroy()
    {
        BeatDetector.OnBeat -= BeatDetector_OnBeat;
    }

    public static void WhiteScreen(float alpha)
    {
        // iTween calls WhiteScreen_restore by name on this object when the tween completes.
        iTween.ColorTo(instance.gameObject, iTween.Hash("a", alpha, "time", 0.01f, "oncomplete", "WhiteScreen_restore", "oncompletetarget", instance.gameObject));
    }

    void WhiteScreen_restore()
    {
        iTween.ColorTo(instance.gameObject, iTween.Hash("a", 0, "time", 0.1f));
    }
}
