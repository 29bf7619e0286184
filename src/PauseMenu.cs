/*
 * Pause popup that freezes a running player on enable and restores the saved motion on resume.
 * PauseGame snapshots speed, run state, gravity and velocity before zeroing them, and UnPauseGame
 * writes that snapshot back, so the two must pair. Restart and return-to-menu close or leave the
 * popup and report analytics with the current level and progress.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	private PlayerController playerController;

	private bool IsGame;
	private float Speed;
	private float Gravity;
	private Vector3 Velocity;

	private static PauseMenu _instance;

	public static PauseMenu instance
	{
		get
		{
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	void Awake()
	{
		// Set on Awake, so instance stays null until a popup has woken; StartMessage checks it for
		// null.
		instance = this;
	}

	public tk2dTextMesh Attempts;
	public MeshRenderer meshRenderStartText;

	void OnEnable()
	{
		meshRenderStartText = StartMessage.instance.GetComponent<MeshRenderer>();
		playerController = LevelManager.GetPlayer().GetComponent<PlayerController>();
		PauseGame();
		// $$ in the localized template is replaced by the player's attempt count.
		Attempts.text = LocalizationText.GetText("attemptText", "ATTEMPT: $$").Replace("$$", LevelManager.GetPlayer().GetComponent<PlayerController>().temporarySaver.attempt.ToString());
		// The pause button slides to local y 5 while the popup is open; UnPauseGame slides it back
		// to 0.
		iTween.MoveTo(GameGUIManager.instance.PauseButton, iTween.Hash("y", 5, "time", 1, "islocal", true));
	}

	public void PauseGame()
	{
		// The snapshot is taken even when the run is not active, but only an active run is frozen.
		Speed = playerController.Speed;
		IsGame = playerController.IsGame;
		Gravity = playerController.Gravity;
		Velocity = playerController.rigidbody2DComp.velocity;

		if (IsGame)
		{
			playerController.IsGame = false;
			playerController.Speed = 0;
			playerController.rigidbody2DComp.velocity = Vector3.zero;
			playerController.rigidbody2DComp.gravityScale = 0;
			CharacterSettings.PauseAnimation(true);
			CharacterSettings.DisableFX();
			MusicManager.PauseMusic(true);
		}

		Analytics.PausePopupShown();
	}

	public void UnPauseGame(tk2dUIItem obj)
	{
		GameGUIManager.HideWindow(this.gameObject, null);
		GameGUIManager.HideDarkBackground();

		if (obj != null)
		{
			obj.GetComponent<tk2dButton>().UnPressButton();
		}

		// Only a run that PauseGame froze is restored; if the start prompt is showing, the run had
		// not begun, so motion stays frozen and the prompt starts it instead.
		if (IsGame && !meshRenderStartText.enabled)
		{
			playerController.Speed = Speed;
			playerController.rigidbody2DComp.gravityScale = Gravity;
			playerController.rigidbody2DComp.velocity = Velocity;
			playerController.IsGame = true;
			CharacterSettings.PauseAnimation(false);
			CharacterSettings.EnableFX();
			MusicManager.PauseMusic(false);
		}

		iTween.MoveTo(GameGUIManager.instance.PauseButton, iTween.Hash("y", 0, "time", 1, "islocal", true));

		Analytics.PausePopupResume();
	}

	public void RestartLevel(tk2dUIItem obj)
	{
		MusicManager.StopMusic();
		CharacterSettings.PauseAnimation(false);
		obj.GetComponent<tk2dButton>().UnPressButton();
		LevelManager.RestartLevel();
		GameGUIManager.HideWindow(this.gameObject, null);
		GameGUIManager.HideDarkBackground();

		// The TileMap-tagged object's name must parse as an integer, or int.Parse throws after the
		// restart was already triggered.
		Analytics.PausePopupRestart(int.Parse(GameObject.FindWithTag("TileMap").name), GameGUIManager.instance.ProgressBar.GetComponent<ProgressBar>().progress);
	}

	public void ReturnToMenu()
	{
		MusicManager.ChangeTimeMusic(0, null);
		GameGUIManager.instance.LoadingScreen.SetActive(true);
		StartCoroutine(LoadLevel("Menu"));

		Analytics.PausePopupReturnToMenu(int.Parse(GameObject.FindWithTag("TileMap").name), GameGUIManager.instance.ProgressBar.GetComponent<ProgressBar>().progress);
	}

	System.Collections.IEnumerator LoadLevel(string Name)
	{
		// Yielding the async operation keeps the coroutine alive until the menu scene finishes
		// loading.
		yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(Name);
	}
}
