/*
 * Plays a beat flash on one of two line groups. Animate("up") tints the children of down and plays
 * downAnimation, Animate("down") does the reverse, and any other name does nothing. The static
 * instance is set in Start, so calls must come after it, and every child needs a tk2dSprite.
 */
using UnityEngine;

public class BeatLinesAnimation : MonoBehaviour {

    [Header("Animations")]
    public Animation downAnimation;
    public Animation upAnimation;
	public static BeatLinesAnimation instance {get; private set;}
    [Header("Objects")]
    public GameObject up;
    public GameObject down;


	// Use this for initialization
	void Start () {
		instance = this;
	}

	public static void Animate(string animationName, Color color)
	{
		if (animationName == "up") 
		{
			instance.ChangeColors(instance.down, color);
			instance.downAnimation.Play ();
		}

		if (animationName == "down") 
		{
            instance.ChangeColors(instance.up, color);
			instance.upAnimation.Play ();
		}
	}

    public void ChangeColors(GameObject obj, Color color)
    {
        for (int j = 0; j < obj.transform.childCount; j++)  //iterate on all vertical groups for each horizontal line.
        {
            obj.transform.GetChild(j).GetComponent<tk2dSprite>().color = color;
        }
    }
}
