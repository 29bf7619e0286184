/*
 * Holds the data behind music-synced events, all Unity-serializable so it can be edited in the
 * inspector. A MusicEvents component keeps the list of Events. Each Events entry has a track
 * position, compared in samples by its reader, and a list of Actions. Each action sends a named
 * message with one typed value to a target GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MusicEvents : MonoBehaviour
{
	public List<Events> eventsList = new List<Events>();
}

[Serializable]
public class Events
{
    public float position;
    public Color markerColor;

	public List<Actions> actions = new List<Actions>();

    /// <summary>
    /// The setter forces full opacity, so a color such as (1, 0, 0, 0.3) is stored as (1, 0, 0, 1).
    /// </summary>
    public Color MarkerColor
    {
        get { return markerColor; }
        set 
        {
            value.a = 1;
            markerColor = value;
        }
    }
}

[Serializable]
public class Actions
{
    public String methodName;

    /// <summary>
    /// Chooses which one of the value fields below is sent; the others are ignored.
    /// </summary>
    public ValueType valueType;

	public GameObject gameobjectValue;
	public int intValue;
	public float floatValue;
    public String stringValue;
    public Color colorValue;
    public Vector3 vectorValue;

    /// <summary>
    /// RequireReceiver makes Unity log an error when no component on the target has a method named
    /// methodName. An unrecognised valueType sends null, the same as None.
    /// </summary>
    public void LaunchEvent(GameObject target)
    {
        switch (valueType)
        {
            case ValueType.None:
                target.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
                break;
            case ValueType.Color:
                target.SendMessage(methodName, colorValue, SendMessageOptions.RequireReceiver);
                break;
            case ValueType.Int:
                target.SendMessage(methodName, intValue, SendMessageOptions.RequireReceiver);
                break;
            case ValueType.Float:
                target.SendMessage(methodName, floatValue, SendMessageOptions.RequireReceiver);
                break;
            case ValueType.String:
                target.SendMessage(methodName, stringValue, SendMessageOptions.RequireReceiver);
                break;
            case ValueType.GameObject:
                target.SendMessage(methodName, gameobjectValue, SendMessageOptions.RequireReceiver);
                break;
            case ValueType.Vector3:
                target.SendMessage(methodName, vectorValue, SendMessageOptions.RequireReceiver);
                break;
            default:
                target.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
                break;
        }
    }
}
