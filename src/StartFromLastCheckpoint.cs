/*
 * Offers a paid restart from the furthest checkpoint the player reached on the current level,
 * priced at twice GameOverWindowGUI.ProcessCheckpointCost of the saved progress percentage.
 * OnEnable loads that progress, shows the price and tints the Yes button by whether the stored
 * coin balance covers it. YesButton either restores from the checkpoint or opens the shop.
 * RestoreFromCheckpoint picks the checkpoint, hands its position to TemporarySaver, charges the
 * coins and restarts the level. CheckExistLastCheckpoint repeats the same search statically.
 */
using UnityEngine;

public class StartFromLastCheckpoint : MonoBehaviour
{
	public tk2dTextMesh cointText;
	public GameObject ShopWindow;
	public tk2dSlicedSprite YesButtonSprite;
	/// <summary>
	/// Saved level progress as a percentage, set in OnEnable; the price and position calculations
	/// in the other instance methods depend on OnEnable having run first.
	/// </summary>
	float progress;

	void OnEnable ()
	{
		ShopWindow = Shop.OpenShop ();
		// The key is built from the TileMap object's name, so a map named 3 reads Level3Progress.
		progress = PlayerPrefsSerializer.Load <float> ("Level" + GameObject.FindWithTag ("TileMap").name + "Progress");
		GameGUIManager.instance.DarkBackground.SetActive (true);
		cointText.text = (GameOverWindowGUI.ProcessCheckpointCost (progress) * 2).ToString ();

		// Red at 75% alpha marks an unaffordable price; for example a cost of 15 doubles to 30, so
		// 29 coins gives red and 30 gives white.
		if (PlayerPrefsSerializer.Load <int> ("Coins") < GameOverWindowGUI.ProcessCheckpointCost (progress) * 2) {
			YesButtonSprite.color = new Color (1f, 0f, 0f, 0.75f);
		} else {
			YesButtonSprite.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Repeats the affordability tint from OnEnable with the progress already loaded, for use after
	/// the coin balance changes.
	/// </summary>
	public void UpdateColors ()
	{
		if (PlayerPrefsSerializer.Load <int> ("Coins") < GameOverWindowGUI.ProcessCheckpointCost (progress) * 2) {
			YesButtonSprite.color = new Color (1f, 0f, 0f, 0.75f);
		} else {
			YesButtonSprite.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	void OnDisable ()
	{

	}

	/// <summary>
	/// Declining still sets lastCheckpointAnswered, then hides this window and the dark backdrop.
	/// </summary>
	public void NoButton (tk2dUIItem obj)
	{
		StartMessage.lastCheckpointAnswered = true;
		GameGUIManager.HideWindow (gameObject);
		GameGUIManager.HideDarkBackground ();
	}

	public void YesButton (tk2dUIItem obj)
	{
		// The check uses >=, so an exact balance is enough; a short balance opens the shop with
		// this window passed in.
		if (PlayerPrefsSerializer.Load <int> ("Coins") >= GameOverWindowGUI.ProcessCheckpointCost (progress) * 2) {
			RestoreFromCheckpoint ();
		} else {
			Shop.OpenShop (gameObject);
		}
	}

	void ShowShopWindow ()
	{
		Shop.OpenShop ();
		
		// Slides this window to local x -50 while moving the shop to the camera's world x, both
		// over one second.
		iTween.MoveTo (gameObject, iTween.Hash ("x", -50, "time", 1f, "islocal", true));
		iTween.MoveTo (ShopWindow, iTween.Hash ("x", Camera.main.gameObject.transform.position.x, "time", 1f));
	}

	void RestoreFromCheckpoint ()
	{
		GameObject player = LevelManager.GetPlayerStart ();
		GameObject finish = GameObject.FindWithTag ("Finish");
		GameObject[] checkpoints = GameObject.FindGameObjectsWithTag ("Checkpoint");

		// Starts at x -100 so any checkpoint to the right can replace it; if none qualifies, this
		// value stays and becomes the restore position.
		Vector3 closestPos = new Vector3 (-100, 0, 0);
		// Converts the saved percentage into an x position along the start-to-finish span; for
		// example start 10, finish 210 and 40% progress give x = 90.
		float progressX = player.transform.position.x + (finish.transform.position.x - player.transform.position.x) * (progress / 100);
		
		// Keeps the rightmost checkpoint whose x does not exceed progressX; with checkpoints at
		// 50, 80 and 120 and progressX 90, the result is 80.
		foreach (GameObject checkpoint in checkpoints) {
			if (closestPos.x < checkpoint.transform.position.x) {
				if (checkpoint.transform.position.x <= progressX) {
					closestPos = checkpoint.transform.position;
				}
			}
		}
		
		TemporarySaver saver = LevelManager.GetGUIManager ().temporarySaver;
		saver.attempt = 0;
		// The restore point is offset from the checkpoint by 1 on x and 0.2 on y.
		saver.CheckpointPosition = closestPos + new Vector3 (1, 0.2f, 0);
		saver.UseCheckpoint = true;
		// The stored Coins balance is reduced here, while the counter below shows the
		// PlayerController's CurrentCoins instead.
		PlayerPrefsSerializer.Save ("Coins", PlayerPrefsSerializer.Load <int> ("Coins") - GameOverWindowGUI.ProcessCheckpointCost (progress) * 2);
		GameGUIManager.instance.CoinsCountText.text = LevelManager.GetPlayer ().GetComponent <PlayerController> ().CurrentCoins.ToString ();
		
		LevelManager.RestartLevel ();
		GameGUIManager.HideWindow (gameObject);
		GameGUIManager.HideDarkBackground ();
		StartMessage.lastCheckpointAnswered = true;

		// The level number is parsed from the TileMap name, so int.Parse throws if that name is
		// not an integer.
		Analytics.LevelRestore (int.Parse (GameObject.FindWithTag ("TileMap").name), Mathf.RoundToInt (progress), GameOverWindowGUI.ProcessCheckpointCost (progress) * 2);
	}

	/// <summary>
	/// Same search as RestoreFromCheckpoint, but returns true only once a chosen checkpoint lies
	/// strictly left of progressX; a checkpoint exactly at progressX is chosen without setting
	/// exist.
	/// </summary>
	public static bool CheckExistLastCheckpoint ()
	{
		float progress = PlayerPrefsSerializer.Load <float> ("Level" + GameObject.FindWithTag ("TileMap").name + "Progress");
		GameObject[] checkpoints = GameObject.FindGameObjectsWithTag ("Checkpoint");
		GameObject player = LevelManager.GetPlayerStart ();
		GameObject finish = GameObject.FindWithTag ("Finish");

		Vector3 closestPos = new Vector3 (-100, 0, 0);
		float progressX = player.transform.position.x + (finish.transform.position.x - player.transform.position.x) * (progress / 100);
		bool exist = false;

		foreach (GameObject checkpoint in checkpoints) {
			if (closestPos.x < checkpoint.transform.position.x) {
				if (checkpoint.transform.position.x <= progressX) {
					closestPos = checkpoint.transform.position;
					
					if (progressX > closestPos.x) {
						exist = true;
					}
				}
			}
		}
		return exist;
	}
}
