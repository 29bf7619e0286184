/*
 * Makes the camera follow the player once LevelManager reports the level loaded. On load it caches
 * the player transform and controller and copies the level's background colour to the first child
 * camera. While the controller reports a game in progress, x tracks the player; otherwise x stays
 * put. In both cases y eases toward a capped target.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
	Transform playerTransform;
	PlayerController playerController;
	public tk2dTextMesh coinsText;
	public tk2dSprite coinIcon;

	private Transform thisTransform;

	void Awake()
	{
		LevelManager.OnLoaded += LevelManager_OnLoaded;
	}

	void LevelManager_OnLoaded ()
	{
		playerTransform = LevelManager.GetPlayerTransform();
		playerController = playerTransform.GetComponent<PlayerController>();
		thisTransform = GetComponent<Transform>();
		thisTransform.GetChild(0).GetComponent<Camera>().backgroundColor = LevelManager.instance.backgroundCameraColor;
	}

	void OnDisable()
	{
		LevelManager.OnLoaded -= LevelManager_OnLoaded;
	}

	void Update ()
	{
		if(!LevelManager.IsInited) return;

		if(playerTransform && playerController.IsGame)
		{
			// Target y: above 6.5 it is held at 6.5, between 1 and 6.5 it follows the player, at
			// or below 1 it is 0; a player at 8 pulls the camera toward 6.5.
			thisTransform.position = new Vector3(playerTransform.position.x, Mathf.Lerp(thisTransform.position.y, playerTransform.position.y > 6.5f ? 6.5f : playerTransform.position.y > 1 ? playerTransform.position.y : 0, Time.deltaTime*3), -10);
		}
		else
		{
			// Same targets, except a player above 6.5 lets the camera settle at 5.5.
			thisTransform.position = new Vector3(thisTransform.position.x, Mathf.Lerp(thisTransform.position.y, playerTransform.position.y > 6.5f ? 5.5f : playerTransform.position.y > 1 ? playerTransform.position.y : 0, Time.deltaTime*3), -10);
		}
	}
}
