/*
 * Shakes the screen by playing the "ScreenShake_01" clip on this object's Animation; ScreenShake
 * needs Start to have run first.
 */
using UnityEngine;

public class ScreenShakeEffect : MonoBehaviour 
{

    public static ScreenShakeEffect instance { get; private set; }

	Animation anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
        instance = this;
    }

    public static void ScreenShake()
    {
        instance.anim.Play("ScreenShake_01");
    }
}
