/*
 * Moves a background layer and its children in step with the camera and player. Setup waits for
 * the level's load event, records start positions, then subscribes to restarts, which put the
 * layer back relative to the camera. Each frame the layer drifts horizontally with player speed,
 * rises with the camera, and wraps children that fall behind. With OnlyOffset set, the layer
 * simply follows camera X and only the vertical offset applies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Parallax : MonoBehaviour
{
	public float ParallaxOffset = 1;
	public float Speed;
    public bool OnlyOffset;

	private float OriginalPositionY;
	private float OriginalCameraPositionY;

	private GameObject Player;

	#region Component's

	private PlayerController playerController;

	#endregion

	private Vector3 StartPosition;

    private Vector3[] StartPositions;
    private bool restartLevel;

    private Transform thisTransform;

	private List<Transform> childTransforms = new List<Transform>();

	void Start()
	{
        LevelManager.OnLoaded += LevelManager_OnLoaded;
    }

    /// <summary>
    /// Runs once: it unsubscribes itself at the end, so later load events don't append duplicates
    /// to childTransforms.
    /// </summary>
    void LevelManager_OnLoaded()
    {
        StartPositions = new Vector3[transform.childCount];
        thisTransform = GetComponent<Transform>();
		LevelManager.Restart += LevelManager_Restart;
		Player = LevelManager.GetPlayer();
		playerController = Player.GetComponent<PlayerController>();
		StartPosition = transform.position;
		// Layer X is anchored to the camera, keeping the layer's scene X as an offset from it.
		thisTransform.position = new Vector3(LevelManager.GetCameraPosition().x + StartPosition.x, StartPosition.y, StartPosition.z);
        for (int i = 0; i < transform.childCount; i++)
            StartPositions[i] = transform.GetChild(i).transform.position;

		OriginalPositionY = transform.position.y;
		OriginalCameraPositionY = LevelManager.GetCamera().transform.position.y;
		
		for (int i = 0; i < thisTransform.childCount; i++)
		{
			childTransforms.Add(thisTransform.GetChild(i));
		}

        LevelManager.OnLoaded -= LevelManager_OnLoaded;
    }

    void LevelManager_Restart() {
        thisTransform.position = new Vector3(LevelManager.GetCameraPosition().x + StartPosition.x, StartPosition.y, StartPosition.z);
        if(!OnlyOffset)
        {
            RestorePositions();
        }
    }

    void OnDisable()
    {
        LevelManager.Restart -= LevelManager_Restart;
        LevelManager.OnLoaded -= LevelManager_OnLoaded;        
    }

    /// <summary>
    /// StartPositions is indexed by current child order, so the children must match those captured
    /// at load; the flag lets the next Update check whether the transition can end.
    /// </summary>
    private void RestorePositions() {
        for (int i = 0; i < transform.childCount; i++)
            thisTransform.GetChild(i).transform.position = StartPositions[i];

        restartLevel = true;
    }

    void Update()
	{
        if (!LevelManager.IsInited) return;
        
		var cameraX = LevelManager.GetCameraPosition().x;

        if (!OnlyOffset) {

            // Drift rate is Speed minus the player's shortfall from 12 units per second: with
            // Speed 10, velocity 12 gives 10 per second and velocity 10 gives 8; in slow motion it
            // is scaled by currentPitch.
            if (playerController.IsGame)
                thisTransform.position = new Vector3(thisTransform.position.x + (Speed - (12 - playerController.rigidbody2DComp.velocity.x)) * Time.deltaTime * (playerController.IsSlowMotion ? playerController.currentPitch : 1f), OriginalPositionY + GetCameraOffset(), 0);
            else
                thisTransform.position = new Vector3(thisTransform.position.x, OriginalPositionY + GetCameraOffset(), 0);
        }
        else {
            thisTransform.position = new Vector3(cameraX, OriginalPositionY + GetCameraOffset(), 0);
        }
			

        if (!OnlyOffset) {
            for (int i = 0; i < thisTransform.childCount; i++)
            {
                // A child more than 20 units behind the camera jumps forward by 37.808 repeatedly
                // until it is back in range.
                while (childTransforms[i].position.x < cameraX - 20)
                {
                    childTransforms[i].position += new Vector3(37.808f, 0, 0);
                }
            }

            if (restartLevel)
            {
                // Checked for one frame only, since restartLevel is cleared below whether or not
                // the transition ended.
                if (GameGUIManager.IsTransition)
                {
                    if (Mathf.Approximately(LevelManager.GetCameraPosition().x, thisTransform.position.x))
                    {
                        GameGUIManager.TransitionEffect(false);
                    }
                }

                restartLevel = false;
            }
        }
	}

	float GetCameraOffset()
	{
		float yPos = LevelManager.GetCameraPosition().y;
		// Only upward camera movement counts: a rise of 4 with ParallaxOffset 2 lifts the layer by
		// 2, and a drop gives 0.
		if (yPos - OriginalCameraPositionY > 0)
			return (yPos - OriginalCameraPositionY) / ParallaxOffset;
		return 0;
	}

}
