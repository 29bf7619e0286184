/*
 * Shows a smoothed frame rate in the top-left corner while show is on, with text 3% of the screen
 * height.
 */
using UnityEngine;
using System;

public class FPSMeter : MonoBehaviour
{
    public Color fontColor = Color.red;
	
    public bool show;
	
    private float deltaTime;

    void Update()
    {
        if (!show)
            return;
    	// Keeps an exponential average with weight 0.1. From 0.020 s, a 0.030 s frame gives 0.021
    	// s, which shows about 47.6 fps.
    	deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        if (!show)
            return;
        GUIStyle FontStyle = new GUIStyle();
        FontStyle.alignment = TextAnchor.UpperLeft;
        FontStyle.fontSize = (Screen.height * 3 / 100);
        FontStyle.normal.textColor = fontColor;
    	float fps = 1.0f / deltaTime;
    	GUI.Label(new Rect(10, 10, Screen.width, Screen.height * 2 / 100), Math.Round(fps, 2).ToString(), FontStyle);
    }
}
