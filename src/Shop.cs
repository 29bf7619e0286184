/*
 * Coin store and related popups, kept as one lazily created scene object. OpenShop picks the
 * platform's window, animates it in, fills prices from Store and positions itself for the menu or
 * a level; CloseWindow reverses this and deactivates the window once its shrink animation
 * finishes. Button handlers start store flows, while the credit methods add coins to the saved
 * balance, log analytics and refresh the visible coin label. currentWindow is static, shared
 * between opening and closing.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
	public GameObject window, window_wo_ads;
	public GameObject RewardWindow, VideoNotAvailableWindow;
	public ParticleSystem CoinsFX;
	
	public tk2dTextMesh Text_1kCoins, Text_5kCoins, Text_15kCoins, Text_50kCoins, Text_RemoveAds, Text_UnlockCharacters, Text_1kCoins_tvos, Text_5kCoins_tvos, Text_15kCoins_tvos, Text_50kCoins_tvos, Text_UnlockCharacters_tvos;

	private static Shop _instance;

	public GameObject parentObject;
	/// <summary>
	/// Set by OpenShop and read by CloseWindow and CloseWindow_internal.
	/// </summary>
	private static GameObject currentWindow;
	
	/// <summary>
	/// Unlike instance, this never finds or creates the shop; it only reports whether one is
	/// cached.
	/// </summary>
	public static bool isActive
	{
		get
		{
			return _instance != null;
		}
	}
	
	public static Shop instance
	{
		get
		{
			// Lookup order: the cached instance, then any Shop in the scene, then a new copy of
			// the General/Shop prefab from Resources.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Shop)) as Shop;
				if (_instance == null)
				{
					GameObject shopObject = Instantiate(Resources.Load("General/Shop", typeof(GameObject))) as GameObject;
					_instance = shopObject.GetComponent <Shop>();
                    // A prefab copy created outside the Menu scene starts with its own renderer
                    // hidden.
                    if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
                        shopObject.GetComponent<MeshRenderer>().enabled = false;
				}
			}
			
			return _instance;
		}
	}

    void OnEnable()
    {
        CoinsFX.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        CoinsFX.gameObject.SetActive(false);
    }

    public void SetPrices()
    {
        Text_1kCoins.text = Store.GetPrice(SKU.add_1k_coins);
        Text_5kCoins.text = Store.GetPrice(SKU.add_5k_coins);
        Text_15kCoins.text = Store.GetPrice(SKU.add_15k_coins);
        Text_50kCoins.text = Store.GetPrice(SKU.add_50k_coins);
        // Non-coin labels put a localized caption above the price, falling back to the English
        // text given.
        Text_RemoveAds.text = LocalizationText.GetText("noADS", "NO ADS") + "\n" + Store.GetPrice(SKU.remove_ads);
        Text_UnlockCharacters.text = LocalizationText.GetText("unlockCharacters_shop", "Unlock all characters") + "\n" + Store.GetPrice(SKU.unlock_all_characters);
    }

    /// <summary>
    /// Coin packs go through Store.Consume, while the ads removal and character unlock use
    /// Store.Purchase.
    /// </summary>
    public void Buy1kCoins_Button()
    {
        Store.Consume(SKU.add_1k_coins);
    }

    public void Buy5kCoins_Button()
    {
        Store.Consume(SKU.add_5k_coins);
    }

    public void Buy15kCoins_Button()
    {
        Store.Consume(SKU.add_15k_coins);
    }

    public void Buy50kCoins_Button()
    {
        Store.Consume(SKU.add_50k_coins);
    }

    public void RemoveADS_Button()
    {
        Store.Purchase(SKU.remove_ads);
    }

    public void UnlockCharacters_Button()
    {
        Store.Purchase(SKU.unlock_all_characters);
    }


    public void Buy1kCoins()
    {
        // Outside the menu the level number comes from the TileMap-tagged object's name, which
        // must parse as an integer; the menu reports level 0.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
            Analytics.ShopCoinsBuy(1000, int.Parse(GameObject.FindWithTag("TileMap").name));
        else
            Analytics.ShopCoinsBuy(1000, 0);
        // Read, add and save the Coins preference, then refresh the label from the saved value.
        PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") + 1000);

        UpdateCoinsText();
        Debug.Log("Adding coins...");
    }

    public void Buy5kCoins()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
            Analytics.ShopCoinsBuy(5000, int.Parse(GameObject.FindWithTag("TileMap").name));
        else
            Analytics.ShopCoinsBuy(5000, 0);
        PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") + 5000);
		
		UpdateCoinsText();
    }

    public void Buy15kCoins()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
            Analytics.ShopCoinsBuy(15000, int.Parse(GameObject.FindWithTag("TileMap").name));
        else
            Analytics.ShopCoinsBuy(15000, 0);
        PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") + 15000);
		
		UpdateCoinsText();
    }

    public void Buy50kCoins()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
            Analytics.ShopCoinsBuy(50000, int.Parse(GameObject.FindWithTag("TileMap").name));
        else
            Analytics.ShopCoinsBuy(50000, 0);
        PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") + 50000);

        UpdateCoinsText();
    }

    public void UnlockCharacters()
    {
        Analytics.ShopCharactersUnlockAll();
        UnlockingCharacters.UnlockAllCharacters();
    }

    public void ShowRewardedAd_Button()
    {
        // ShowRewardedVideoAds returning false means no video plays, so the not-available popup
        // appears instead.
        if(!AdsManager.ShowRewardedVideoAds(RewardVideoPlace.Shop))
        {
            ShowVideoNotAvailable();
        }
    }

    public void ShowRewardAd()
    {
        // Analytics gets the balance before the 200-coin reward is added.
        Analytics.ShopVideoView(PlayerPrefsSerializer.Load<int>("Coins"));
		PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") + 200);

		ShowRewardWindow();
		UpdateCoinsText();
    }

    public void NoADS()
    {
        Analytics.ShopNoAdsBuy();
		AdsManager.DisableAds();
    }

    public void RestorePurchases()
    {
        Store.RestorePurchases();
        Analytics.ShopPurchasesRestore();
    }

    public static GameObject OpenShop()
    {
        // Passing null skips the slide-in of a parent panel.
        OpenShop(null);
        return instance.gameObject;
    }

    public static GameObject OpenShop(GameObject parentObject)
    {
        instance.CoinsFX.gameObject.SetActive(true);
        // Mobile platforms use window; others use window_wo_ads.
        if (GUIManager.IsMobilePlatform())
            currentWindow = instance.window;
        else
            currentWindow = instance.window_wo_ads;
        currentWindow.SetActive(true);
        // The window grows from zero to full scale over 0.6 s with a bounce, while the shop's own
        // alpha fades to 0.7.
        currentWindow.transform.localScale = new Vector3(0, 0, 0);
        iTween.ScaleTo(currentWindow, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.6f, "easetype", iTween.EaseType.easeOutBounce));
        instance.SetPrices();
        iTween.ColorTo(instance.gameObject, iTween.Hash("a", 0.7f, "time", 0.6f, "includechildren", false));
        instance.GetComponent<BoxCollider2D>().enabled = true;

        // In a level the shop shrinks to 0.55 and waits at x -1000 with the window one unit nearer
        // on z; in the menu both sit at the camera.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
        {
            instance.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
            instance.transform.position = new Vector3(-1000f, Camera.main.transform.position.y, -42);
            instance.window.transform.position = new Vector3(-1000f, Camera.main.transform.position.y, -43);
        }
        else
        {
            instance.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -12);
            instance.window.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -14);
        }

        // With a parent panel, the panel slides to local x -50 and the shop moves to the camera's
        // X over one second; CloseWindow later moves the panel back.
        if(parentObject != null)
        {
            iTween.MoveTo(parentObject, iTween.Hash("x", -50, "time", 1f, "islocal", true));
            iTween.MoveTo(instance.gameObject, iTween.Hash("x", Camera.main.gameObject.transform.position.x, "time", 1f));
            instance.parentObject = parentObject;
        }

        return instance.gameObject;
    }

    public void CloseWindow()
    {
        // The shrink lasts 0.2 s and iTween then calls CloseWindow_internal by name on the shop,
        // so that method's name must stay in step with this string.
        iTween.ScaleTo(currentWindow, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", instance.gameObject, "oncomplete", "CloseWindow_internal"));
        CoinsFX.gameObject.SetActive(false);
        iTween.ColorTo(instance.gameObject, iTween.Hash("a", 0f, "time", 0.6f, "includechildren", false));
        instance.GetComponent<BoxCollider2D>().enabled = false;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
        {
            if (GameOverWindowGUI.instance != null)
                GameOverWindowGUI.CloseShopWindowInGame();
        }
        else
        {
            // In the menu, control goes to the levels object first when the camera is past x 5,
            // then always to the GUI root object.
            if (Camera.main.transform.position.x > 5f)
            {
                tvOSController.ChangeController(GUIManager.instance.levels, null);
            }
            tvOSController.ChangeController(GUIManager.instance.gameObject, null);
        }

        if (instance.parentObject != null)
        {
            // The parent must carry a StartFromLastCheckpoint, whose colors are refreshed before
            // it slides back.
            instance.parentObject.GetComponent<StartFromLastCheckpoint>().UpdateColors();
            iTween.MoveTo(instance.parentObject, iTween.Hash("x", Camera.main.gameObject.transform.position.x, "time", 1f));
        }
    }

    void CloseWindow_internal()
    {
        currentWindow.SetActive(false);
    }

    void UpdateCoinsText()
    {
        // Which label shows coins depends on the scene: the GUI-tagged object's GUIManager in the
        // menu, its GameGUIManager elsewhere.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu")
            GameObject.FindGameObjectWithTag("GUI").GetComponent<GUIManager>().CoinsCouns_MainScreen.text = PlayerPrefsSerializer.Load<int>("Coins") + string.Empty;
        else
            GameObject.FindGameObjectWithTag("GUI").GetComponent<GameGUIManager>().CoinsCountText.text = PlayerPrefsSerializer.Load<int>("Coins") + string.Empty;
    }

	public void CloseRewardWindow()
	{
		RewardWindow.SetActive(false);
	}

    public void ShowVideoNotAvailable()
	{
        VideoNotAvailableWindow.SetActive(true);
	}

    public void HideVideoNotAvaliable()
    {
        VideoNotAvailableWindow.SetActive(false);
    }

	public void ShowRewardWindow()
	{
		RewardWindow.SetActive(true);
	}
}
