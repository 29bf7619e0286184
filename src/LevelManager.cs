using System;
using UnityEngine;

/// <summary>
/// The level's root (tagged "TileMap", named with the level number by LevelLoader): the level's
/// colours and music, and the load and restart of a run. The player starts at the object named
/// "PlayerStart".
/// </summary>
[DefaultExecutionOrder(100)]
public class LevelManager : MonoBehaviour
{
	public Color StartColor;
	public Color EndColor;
	public Color backgroundCameraColor;
	public AudioClip soundTrack;
	public MusicEvents musicEvents;
	public EventsSystem eventSystem;
	public bool disableBackground;

	public static LevelManager instance { get; private set; }

	/// <summary>
	/// True from the end of the load until the level goes away.
	/// </summary>
	public static bool IsInited { get; private set; }

	/// <summary>
	/// Static events: subscribers must remove their handlers themselves when they go away.
	/// </summary>
	public static event Action Restart;
	public static event Action OnLoaded;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Runs after every other Start of the frame (see the execution order above), so the level's
	/// objects that subscribe to OnLoaded in their Start hear it, and before any Update.
	/// </summary>
	void Start()
	{
		GetGUIManager().temporarySaver.attempt++;
		PlacePlayer();

		if (BackgroundSettings.Instance != null)
		{
			BackgroundSettings.DisableBackgroud();
		}

		GetGUIManager().LoadingScreen.SetActive(false);
		GameGUIManager.TransitionEffect(false);
		LoadingScreen.DestroyObjects();

		IsInited = true;
		if (OnLoaded != null)
		{
			OnLoaded();
		}
	}

	void OnDisable()
	{
		IsInited = false;
	}

	public static GameGUIManager GetGUIManager()
	{
		return GameGUIManager.instance;
	}

	public static GameObject GetPlayer()
	{
		return GameObject.FindWithTag("Player");
	}

	public static Transform GetPlayerTransform()
	{
		return GetPlayer().transform;
	}

	public static GameObject GetPlayerStart()
	{
		return GameObject.Find("PlayerStart");
	}

	/// <summary>
	/// The camera is the first child of the CameraMovement object.
	/// </summary>
	public static Camera GetCamera()
	{
		CameraMovement cameraMovement = (CameraMovement)FindObjectOfType(typeof(CameraMovement));
		return cameraMovement.transform.GetChild(0).GetComponent<Camera>();
	}

	public static Vector3 GetCameraPosition()
	{
		return GetCamera().transform.position;
	}

	/// <summary>
	/// A new attempt from the start or the checkpoint in use: the player's run state, the music
	/// and the progress bar are reset, then Restart lets the level's objects reset themselves.
	/// </summary>
	public static void RestartLevel()
	{
		GetGUIManager().temporarySaver.attempt++;
		PlacePlayer();

		MusicManager.StopMusic();
		MusicManager.ChangeTimeMusic(0);
		GameGUIManager.ShowProgressBar(true);

		if (Restart != null)
		{
			Restart();
		}
	}

	/// <summary>
	/// Puts the player at the saved checkpoint when UseCheckpoint is set, else at the start, with
	/// a fresh run state, and brings the camera along on x.
	/// </summary>
	static void PlacePlayer()
	{
		TemporarySaver saver = GetGUIManager().temporarySaver;
		Transform player = GetPlayerTransform();
		player.position = saver.UseCheckpoint ? saver.CheckpointPosition : GetPlayerStart().transform.position;
		player.GetComponent<PlayerController>().ResetRun();

		Transform cameraRig = GetCamera().transform.parent;
		cameraRig.position = new Vector3(player.position.x, cameraRig.position.y, cameraRig.position.z);
	}
}
