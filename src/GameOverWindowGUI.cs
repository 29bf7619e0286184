/*
 * Runs the game-over window. On opening it stops music and effects, saves the player's coins, and
 * records a new best progress for the level. If no checkpoint was reached, it restarts the level
 * at once. Otherwise it offers a checkpoint restore paid for with coins or, through
 * RestoreFromCheckpointAfterWatchedVideo, a rewarded video. The level number is read from the name
 * of the object tagged "TileMap", and progress comes from the object tagged "ProgressBar". Both
 * feed the checkpoint cost, the saved "Level{n}Progress" record and analytics. An in-window shop
 * slides in when coins run short, and CloseShopWindowInGame slides it back out and re-checks
 * affordability.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameOverWindowGUI : MonoBehaviour
{
    [Header("Buttons")]
    public GameObject SaveMeButton;
    public GameObject PauseButton;
    public GameObject ShopButton;
    public GameObject MenuButton;
    public GameObject RestartButton;
    public GameObject DailyQuestButton;

    [Header("Windows")]
    public GameObject ShopWindow;
    public GameObject GeneralWindow;
    public GameObject VideoNotAvailable;

    [Header("Other Elements")]
    public GameObject GameCoinsCount;
    public GameObject newRecordText;
    public ProgressBar progressBar;
    public ParticleSystem CoinsFX;
    public tk2dTextMesh CheckpointCostText;

    /// <summary>
    /// Set in Awake. The static restore and shop methods all act through it.
    /// </summary>
    public static GameOverWindowGUI instance { get; private set; }
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Hides the menu, restart and quest buttons at their local origin, so ShowOtherElements
        // can slide them in later.
        ResetOtherElements();

        FullScreenColorFX.StopShake();

        ShopButton.GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
        MusicManager.ChangeTimeMusic(0, null);
        MusicManager.StopMusic();
        if (GUIManager.IsMobilePlatform())
        {
            ShopButton.GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
        }
        TemporarySaver temporarySaver = LevelManager.GetGUIManager().temporarySaver;
        MusicManager.ChangePitch(1f);
        if (GetComponent<iTween>()) Destroy(GetComponent<iTween>());
        if (PauseButton.GetComponent<iTween>()) Destroy(PauseButton.GetComponent<iTween>());
        // Starts at zero scale; GameGUIManager.ShowWindow scales it up when it is the one opening
        // the window.
        transform.localScale = new Vector3(0, 0, 0);
        // Keeps the shop window object returned by Shop.OpenShop for the slide animations in
        // ShowShopWindowInGame and CloseShopWindowInGame.
        ShopWindow = Shop.OpenShop();

        if (GUIManager.IsMobilePlatform())
        {
            // The mobile wording offers coins as an alternative to a video; other platforms get a
            // coins-only wording.
            CheckpointCostText.text = LocalizationText.GetText("orSpendCoins_checkpoint", "or spend $$ coins").Replace("$$", ProcessCheckpointCost().ToString());
        }
        else
        {
            CheckpointCostText.text = LocalizationText.GetText("orSpendCoins_checkpoint_wo_ads", "Be restored for $$ coins").Replace("$$", ProcessCheckpointCost().ToString());
        }
        // Writes the player's current coin total to the saved "Coins" value. RestoreFromCheckpoint
        // and CloseShopWindowInGame read it back.
        PlayerPrefsSerializer.Save("Coins", LevelManager.GetPlayer().GetComponent<PlayerController>().CurrentCoins);

        LevelManager.GetPlayer().GetComponent<PlayerController>().Trace.SetActive(false);

        ShopButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = LevelManager.GetPlayer().GetComponent<PlayerController>().CurrentCoins.ToString();

        // The Save Me button is drawn white when the coins cover the checkpoint cost and
        // translucent red when they do not.
        if (LevelManager.GetPlayer().GetComponent<PlayerController>().CurrentCoins >= ProcessCheckpointCost())
        {
            SaveMeButton.GetComponent<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            SaveMeButton.GetComponent<tk2dSlicedSprite>().color = new Color(1, 0, 0, 0.75f);
        }

        // Compares the saved best progress for this level with the current run. A missing key
        // loads as the default value, so any progress above that counts as a new record.
        if (PlayerPrefsSerializer.Load<float>("Level" + GameObject.FindWithTag("TileMap").name + "Progress") < GameObject.FindWithTag("ProgressBar").GetComponent<ProgressBar>().progress)
        {
            NewHighScore();
        }

        // The action buttons appear 0.6 s after opening, matching the length of the window's
        // scale-up.
        Invoke("ShowOtherElements", 0.6f);

        // Moves the pause button and coin counter to local y 5 and brings the shop button down to
        // -0.5.
        iTween.MoveTo(PauseButton, iTween.Hash("y", 5, "time", 1, "islocal", true));
        iTween.MoveTo(GameCoinsCount, iTween.Hash("y", 5, "time", 1, "islocal", true));
        iTween.MoveTo(ShopButton, iTween.Hash("y", -0.5f, "time", 1, "islocal", true));

        // Daily quests
        DailyQuest.SaveAllParamsInPlayerPrefs();

        // A zero checkpoint position means none was reached this run. The window closes and the
        // level restarts immediately, with no offer shown.
        if (temporarySaver.CheckpointPosition == Vector3.zero)
        {
            GameGUIManager.HideWindow(gameObject);
            RestartLevel(null);
        }
        else
        {
            GameGUIManager.ShowDarkBackground();
        }
    }



    void OnDisable()
    {
        // Sends the shop button back up to y 50 and the coin counter to y 0, and hides the action
        // buttons for the next opening.
        iTween.MoveTo(ShopButton, iTween.Hash("y", 50, "time", 1f, "islocal", true));
        iTween.MoveTo(GameCoinsCount, iTween.Hash("y", 0, "time", 1, "islocal", true));

        MenuButton.SetActive(false);
        RestartButton.SetActive(false);
        DailyQuestButton.SetActive(false);
    }

    void ShowOtherElements()
    {
        MenuButton.SetActive(true);
        RestartButton.SetActive(true);
        DailyQuestButton.SetActive(true);

        // MoveFrom makes them slide from 4 units below (the quest button from above) to the origin
        // set by ResetOtherElements.
        iTween.MoveFrom(MenuButton, iTween.Hash("y", -4, "time", 0.5f, "islocal", true));
        iTween.MoveFrom(RestartButton, iTween.Hash("y", -4, "time", 0.5f, "islocal", true));
        iTween.MoveFrom(DailyQuestButton, iTween.Hash("y", 4, "time", 0.5f, "islocal", true));
    }

    void ResetOtherElements()
    {
        MenuButton.SetActive(false);
        RestartButton.SetActive(false);
        DailyQuestButton.SetActive(false);

        MenuButton.transform.localPosition = Vector3.zero;
        RestartButton.transform.localPosition = Vector3.zero;
        DailyQuestButton.transform.localPosition = Vector3.zero;
    }

    void RestartLevel(tk2dUIItem obj)
    {
        newRecordText.SetActive(false);
        // The object argument is null when called from OnEnable. In that case the window is
        // already hiding, and there is no pressed button to release.
        if (obj != null) { GameGUIManager.HideWindow(gameObject); GameGUIManager.HideDarkBackground(); obj.GetComponent<tk2dButton>().UnPressButton(); }
        AdsManager.ShowInterstitialAds(AdsTag.after_gameover);
        // Clears the checkpoint so the restart begins from the level start.
        LevelManager.GetGUIManager().temporarySaver.UseCheckpoint = false;
        LevelManager.GetGUIManager().temporarySaver.CheckpointPosition = Vector3.zero;

        Analytics.LevelRestart(int.Parse(GameObject.FindWithTag("TileMap").name), Mathf.RoundToInt(progressBar.progress));

        LevelManager.RestartLevel();
    }

    void NewHighScore()
    {
        // Stored under the same "Level{n}Progress" key that Levels reads to draw the level
        // buttons.
        PlayerPrefsSerializer.Save("Level" + GameObject.FindWithTag("TileMap").name + "Progress", GameObject.FindWithTag("ProgressBar").GetComponent<ProgressBar>().progress);
        newRecordText.SetActive(true);
    }
    void ExitToMenu()
    {
        // Shows the loading screen before the asynchronous load of the "Menu" scene starts.
        GameGUIManager.instance.LoadingScreen.SetActive(true);
        StartCoroutine(LoadLevel("Menu"));

        Analytics.GameOverPopupReturnToMenu(int.Parse(GameObject.FindWithTag("TileMap").name), GameGUIManager.instance.temporarySaver.attempt);
    }

    private IEnumerator LoadLevel(string Name)
    {
        yield return SceneManager.LoadSceneAsync(Name);
    }


    public void ShowVideo()
    {
        // When no rewarded video can be shown, an explanatory notice is opened instead.
        if (!AdsManager.ShowRewardedVideoAds(RewardVideoPlace.Checkpoint))
        {
            VideoNotAvailable.SetActive(true);
        }
    }

    public void CloseVideoNotAvailableWindow()
    {
        VideoNotAvailable.SetActive(false);
    }

    public static void RestoreFromCheckpointAfterWatchedVideo()
    {
        // Passing null selects the video path in RestoreFromCheckpoint: no interstitial, no coin
        // charge and no button to release.
        instance.RestoreFromCheckpoint(null);
    }

    public void RestoreFromCheckpoint(tk2dUIItem obj)
    {
        bool isAfterVideo = obj == null;

        newRecordText.SetActive(false);

        if (!isAfterVideo)
        {
            AdsManager.ShowInterstitialAds(AdsTag.after_gameover);
        }

        // A null object (the video path) bypasses the coin check. A paid restore needs the saved
        // coins to be at least the cost, otherwise the shop opens.
        if (PlayerPrefsSerializer.Load<int>("Coins") >= ProcessCheckpointCost() || obj == null)
        {
            TemporarySaver temporarySaver = LevelManager.GetGUIManager().temporarySaver;
            if (!isAfterVideo)
            {
                PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") - ProcessCheckpointCost());
            }
            // Sets the flag so the level restart uses the checkpoint.
            temporarySaver.UseCheckpoint = true;
            GameGUIManager.HideWindow(gameObject);
            GameGUIManager.HideDarkBackground();
            if (!isAfterVideo)
            {
                obj.GetComponent<tk2dButton>().UnPressButton();
            }
            GameGUIManager.instance.CoinsCountText.text = LevelManager.GetPlayer().GetComponent<PlayerController>().CurrentCoins.ToString();
            ShopButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = LevelManager.GetPlayer().GetComponent<PlayerController>().CurrentCoins.ToString();

            Analytics.LevelCheckpoint(int.Parse(GameObject.FindWithTag("TileMap").name), Mathf.RoundToInt(progressBar.progress), ProcessCheckpointCost());

            LevelManager.RestartLevel();
        }
        else
        {
            ShowShopWindowInGame();
        }
    }

    public static int ProcessCheckpointCost()
    {
        // The cost is 150 × level number × progress/100, rounded up to a multiple of 10. For
        // example, level 2 at 37% gives 111, which becomes 120. Level 1 at 50% gives 75, which
        // becomes 80. Zero progress costs 0.
        int k = 150;
        int levelIndex = int.Parse(GameObject.FindWithTag("TileMap").name);
        int progress = Mathf.RoundToInt(GameObject.FindWithTag("ProgressBar").GetComponent<ProgressBar>().progress);
        int cost = Mathf.RoundToInt(k * levelIndex * (progress / 100f));
        if (cost % 10 != 0)
        {
            // Integer division drops the units digit before adding 10, so 111 becomes 110 + 10.
            cost = (cost / 10) * 10 + 10;
        }
        return cost;
    }

    /// <summary>
    /// Same formula, but uses a given progress value, rounded to a whole percent, instead of the
    /// progress bar's.
    /// </summary>
    public static int ProcessCheckpointCost(float progress)
    {
        int k = 150;
        int levelIndex = int.Parse(GameObject.FindWithTag("TileMap").name);
        int cost = Mathf.RoundToInt(k * levelIndex * (Mathf.RoundToInt(progress) / 100f));
        if (cost % 10 != 0)
        {
            cost = (cost / 10) * 10 + 10;
        }
        return cost;
    }

    public void ShowShopWindowInGame()
    {
        Shop.OpenShop();
        // Slides the game-over content off to local x -50 and brings the shop to the camera's x.
        // The coin counter and shop button move out of the way.
        iTween.MoveTo(instance.GeneralWindow, iTween.Hash("x", -50, "time", 1f, "islocal", true));
        iTween.MoveTo(instance.ShopButton, iTween.Hash("y", 50, "time", 1f, "islocal", true));
        iTween.MoveTo(instance.GameCoinsCount, iTween.Hash("y", 0, "time", 1, "islocal", true));
        iTween.MoveTo(instance.ShopWindow, iTween.Hash("x", UnityEngine.Camera.main.gameObject.transform.position.x, "time", 1f));

        // Turns off tvOS navigation in this window while the shop has focus.
        instance.GetComponent<tvOSController>().enabled = false;

        Analytics.ShopPopupShown("GameOver");
    }

    public static void CloseShopWindowInGame()
    {
        // Reverses ShowShopWindowInGame, sending the shop window to local x 200.
        iTween.MoveTo(instance.GeneralWindow, iTween.Hash("x", 0, "time", 1f, "islocal", true));
        iTween.MoveTo(instance.ShopWindow, iTween.Hash("x", 200, "time", 1f, "islocal", true, "oncomplete", "SetActive", "oncompleteparams", instance.ShopWindow));
        iTween.MoveTo(instance.ShopButton, iTween.Hash("y", -0.5f, "time", 1, "islocal", true));
        iTween.MoveTo(instance.GameCoinsCount, iTween.Hash("y", 5, "time", 1, "islocal", true));
        // Both coin labels are refreshed from the saved value, since purchases may have changed
        // it.
        instance.GameCoinsCount.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = PlayerPrefsSerializer.Load<int>("Coins").ToString();
        instance.ShopButton.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = PlayerPrefsSerializer.Load<int>("Coins").ToString();

        // Only brightens and re-enables Save Me when coins now cover the cost. It never dims the
        // button here.
        if (PlayerPrefsSerializer.Load<int>("Coins") >= ProcessCheckpointCost())
        {
            instance.SaveMeButton.GetComponent<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
            instance.SaveMeButton.GetComponent<Collider2D>().enabled = true;
        }
        instance.GetComponent<tvOSController>().enabled = true;
    }


}
