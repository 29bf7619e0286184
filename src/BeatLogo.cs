/*
 * Pulses the logo on beats from BeatDetector.OnBeat. Values above 0.5 ease the scale toward the
 * start scale plus 0.3 on x and y, and lower values ease it back; OnDestroy unsubscribes.
 */
using UnityEngine;

public class BeatLogo : MonoBehaviour {

    Transform thisTransform;
    Vector3 startScale;
	// Use this for initialization
	void Start () {
        thisTransform = transform;
        startScale = transform.localScale;
        BeatDetector.OnBeat += BeatDetector_OnBeat;
	}

    private void BeatDetector_OnBeat(float obj)
    {
        if(obj > 0.5f)
            thisTransform.localScale = Vector3.Lerp(thisTransform.localScale, startScale + new Vector3(0.3f, 0.3f, 0), Time.deltaTime * 4);
        else
            thisTransform.localScale = Vector3.Lerp(thisTransform.localScale, startScale, Time.deltaTime * 2);
    }

    private void OnDestroy()
    {
        BeatDetector.OnBeat -= BeatDetector_OnBeat;
    }
}
