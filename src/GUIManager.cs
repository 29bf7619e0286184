using UnityEngine;

/// <summary>
/// The menu's interface (tag "GUI", with a tvOSController): its windows, the dark background
/// behind them and the coin counter. The window helpers behave as GameGUIManager's do in a level.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public static GUIManager instance { get; private set; }

	public GameObject DarkBackground;
	public GameObject UnlockLevelWindow;
	public GameObject DoubleRewardWindow;
	public tk2dTextMesh CoinsCouns_MainScreen;
	public GameObject levels;
	public GameObject transition;
	public GameObject LoadingScreen;

	private GameObject tmpWindow;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		CoinsCouns_MainScreen.text = PlayerPrefsSerializer.Load<int>("Coins").ToString();
		GameManager.Initialization();
	}

	public static bool IsMobilePlatform()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// Grows the window from nothing with a bounce; a window with a tvOSController takes the
	/// controller over from oldWindow.
	/// </summary>
	public static void ShowWindow(GameObject window, GameObject oldWindow = null)
	{
		window.transform.localScale = Vector3.zero;
		window.SetActive(true);
		instance.tmpWindow = window;
		RemoveTween(window, "scale");
		iTween.ScaleTo(window, iTween.Hash("scale", Vector3.one, "time", 0.6f, "easetype", iTween.EaseType.easeOutBounce, "islocal", true, "includechildren", false));
		if (window.GetComponent<tvOSController>())
		{
			tvOSController.ChangeController(window, oldWindow);
		}
		// Full size is forced just after the bounce, even if the tween is cut short.
		instance.Invoke("RestoreWindowScale", 0.7f);
	}

	void RestoreWindowScale()
	{
		tmpWindow.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Turns the window off at once; focusObject, when given, takes the controller back.
	/// </summary>
	public static void HideWindow(GameObject window, GameObject focusObject = null)
	{
		RemoveTween(window, "scale");
		if (focusObject != null)
		{
			tvOSController.ChangeController(focusObject, window);
		}
		window.SetActive(false);
	}

	public static void ShowDarkBackground()
	{
		RemoveTween(instance.DarkBackground, "color");
		instance.DarkBackground.SetActive(true);
		iTween.ColorTo(instance.DarkBackground, iTween.Hash("a", 0.65f, "time", 0.6f));
	}

	public static void HideDarkBackground()
	{
		RemoveTween(instance.DarkBackground, "color");
		iTween.ColorTo(instance.DarkBackground, iTween.Hash("a", 0f, "time", 0.6f));
	}

	/// <summary>
	/// A tween of the same kind still running would fight the new one.
	/// </summary>
	static void RemoveTween(GameObject target, string type)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween != null && tween.type == type)
		{
			Destroy(tween);
		}
	}

	/// <summary>
	/// Opens the shop over the menu and hands it the controller.
	/// </summary>
	public void ShowShopWindow()
	{
		Shop.OpenShop();
		GameObject window = IsMobilePlatform() ? Shop.instance.window : Shop.instance.window_wo_ads;
		if (window.GetComponent<tvOSController>())
		{
			tvOSController.ChangeController(window, gameObject);
		}
		Analytics.ShopPopupShown("Menu");
	}

	/// <summary>
	/// Tells the player the daily bonus was doubled; the window's close button calls
	/// CloseDoubleRewardWindow.
	/// </summary>
	public void ShowDoubleRewardWindow()
	{
		ShowWindow(DoubleRewardWindow, gameObject);
		ShowDarkBackground();
	}

	public void CloseDoubleRewardWindow()
	{
		HideWindow(DoubleRewardWindow, gameObject);
		HideDarkBackground();
	}

	public void ShowDailyQuestsWindow()
	{
		DailyQuest.ShowDailyQuestsWindow();
	}
}
