/*
 * Keeps one scene instance, set in Awake, that hides the listed objects and stretches and moves
 * the background sprite when the level's LevelManager flag asks for it.
 */
using UnityEngine;

public class BackgroundSettings : MonoBehaviour
{
	public static BackgroundSettings Instance { get; private set; }
	public GameObject[] disableElements;
	public tk2dSprite backgroundSprite;


	void Awake()
	{
		Instance = this;
	}

	public static void DisableBackgroud()
	{
		// Needs an object tagged TileMap that carries a LevelManager.
		bool disable = GameObject.FindWithTag("TileMap").GetComponent<LevelManager>().disableBackground;
		if (disable)
		{
			foreach (GameObject obj in Instance.disableElements)
			{
				obj.SetActive(false);
			}
			Instance.backgroundSprite.scale = new Vector3(132, 1.2f, 1);
			Instance.backgroundSprite.transform.localPosition = new Vector3(0, -9, 3.7f);

		}

	}

}
