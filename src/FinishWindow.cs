/*
 * Runs the level-complete window for the level whose number is the name of the TileMap-tagged
 * object. Enabling it records progress and creates the next level's progress key. It then grades
 * the run into one to three stars from the attempt count, saves coins and best stars, reports
 * analytics and plays the entry animation, and only after all that resets the attempt counter. The
 * restart and menu buttons get their colliders back when their slide-in tween ends. The button
 * handlers restart the scene, load the menu, or advance temporarySaver to the next level of the
 * zone and load it after one second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

public class FinishWindow : MonoBehaviour {

    public tk2dTextMesh AttemptText, CoinsCountText;
    public GameObject Panel, RestartButton, MenuButton;
    public GameObject LeftStar, RightStar, CenterStar;
    public TemporarySaver temporarySaver;
    public GameObject PauseButton;
    public GameObject SharingButton, NextButton;

    private int StarCount;
    private int AttemptCount;

    void OnEnable()
    {
        SocialManager.Sharing_resetBonus();

        // Outside mobile platforms the sharing button is hidden and the next button is moved to a
        // fixed local height of -2.58.
        if (!GUIManager.IsMobilePlatform())
        {
            NextButton.transform.localPosition = new Vector3(NextButton.transform.localPosition.x, -2.58f, NextButton.transform.localPosition.z);
            SharingButton.SetActive(false);
        }

        // The finished level is stored as 100 progress, and the next level's key is created with 0
        // only when absent, so an existing value is never overwritten.
        PlayerPrefsSerializer.Save("Level" + GameObject.FindWithTag("TileMap").name + "Progress", 100f);
        if (!PlayerPrefs.HasKey("Level" + (int.Parse(GameObject.FindWithTag("TileMap").name) + 1) + "Progress"))
            PlayerPrefsSerializer.Save("Level" + (int.Parse(GameObject.FindWithTag("TileMap").name) + 1) + "Progress", 0f);

        DailyQuest.IncreaseValue("dailyLevelsComplete");

        CameraMovement cameraMovement = LevelManager.GetCamera().transform.parent.GetComponent<CameraMovement>();
        ProcessStars(cameraMovement);
        cameraMovement.coinsText.gameObject.SetActive(false);
        cameraMovement.coinIcon.gameObject.SetActive(false);
        AnimateFinishWindow();
        LevelManager.GetPlayer().GetComponent<PlayerController>().Trace.SetActive(false);
        LevelManager.GetPlayer().transform.GetChild(0).gameObject.SetActive(false);
        DailyQuest.SaveAllParamsInPlayerPrefs();
        MusicManager.ChangeTimeMusic(0);
        MusicManager.StopMusic();
        MusicManager.PlaySFX(SfxType.LEVEL_COMPLETE);
        UnlockingCharacters.UnlockLevel(int.Parse(GameObject.FindWithTag("TileMap").name));
        AttemptText.text = LocalizationText.GetText("attemptText", "ATTEMPT: $$").Replace("$$", temporarySaver.attempt.ToString());
        CoinsCountText.text = LocalizationText.GetText("collectText", "Collect $$ coins").Replace("$$", temporarySaver.CurrentCoins + "");

        iTween.MoveTo(PauseButton, iTween.Hash("y", 5,
                                                "time", 1,
                                                "islocal", true));

        GameGUIManager.ShowProgressBar(false);

        #region Achievements
        // Only levels 1 to 5 unlock an achievement, and other numbers pass through the switch
        // without effect.
        int LevelNum = int.Parse(GameObject.FindWithTag("TileMap").name);
        switch (LevelNum)
        {
            case 1: GameManager.UnlockAchievement("FirstLevel");  break;
            case 2: GameManager.UnlockAchievement("SecondLevel"); break;
            case 3: GameManager.UnlockAchievement("ThirdLevel"); break;
            case 4: GameManager.UnlockAchievement("FourthLevel");  break;
            case 5: GameManager.UnlockAchievement("FifthLevel"); break;
        }
        #endregion

        // Attempts are reset only after ProcessStars, the achievements and the attempt label have
        // used them; ExitToMenu reports the count kept here.
        AttemptCount = temporarySaver.attempt;
        GameGUIManager.instance.temporarySaver.attempt = 0;

        NativePlugin.Instance.ShowRateMe(new RateApplicationData());
        
    }

    void AnimateFinishWindow()
    {
        // Each star waits and tweens for starTime, which grows by 0.4: the left star runs 0.4 s
        // after 0.4 s, the center 0.8 s after 0.8 s and the right 1.2 s after 1.2 s, so they
        // finish at 0.8, 1.6 and 2.4 seconds.
        float starTime = 0.4f;
        iTween.ColorFrom(gameObject, iTween.Hash("a", 0, "time", 0.4f, "includechildren", false));
        iTween.MoveFrom(Panel, iTween.Hash("x", 50, "time", 0.4f, "islocal", true));
        Panel.transform.localScale = Vector3.zero;
        iTween.ScaleTo(Panel, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 0.75f), 
                                          "time", 0.6f, 
                                          "easetype", iTween.EaseType.easeOutBounce, 
                                          "islocal", true,
                                          "includechildren", false));

        iTween.ShakeRotation(Panel, new Vector3(0,0,10), 0.6f);

        // MoveFrom starts the button 20 units below its local position and slides it back. After
        // the 0.6 s delay and 0.6 s move, EnableCollider receives the button through
        // oncompleteparams, so the button is clickable only once it is in place.
        iTween.MoveFrom(RestartButton, iTween.Hash("y", -20, 
                                                   "time", 0.6f,
                                                   "islocal",true,
                                                   "delay", 0.6f,
                                                   "oncomplete", "EnableCollider",
                                                   "oncompletetarget", gameObject,
                                                   "oncompleteparams" ,RestartButton));

        iTween.MoveFrom(MenuButton, iTween.Hash("y", -20,
                                                   "time", 0.6f,
                                                   "islocal", true,
                                                   "delay", 0.6f,
                                                   "oncomplete", "EnableCollider",
                                                   "oncompletetarget", gameObject,
                                                   "oncompleteparams", MenuButton));

        iTween.ScaleTo(LeftStar, iTween.Hash("scale",Vector3.one,
                                              "time",starTime,
                                              "delay", starTime));

        starTime += 0.4f;
        iTween.ScaleTo(CenterStar, iTween.Hash("scale", Vector3.one,
                                          "time", starTime,
                                          "delay", starTime));
        starTime += 0.4f;
        iTween.ScaleTo(RightStar, iTween.Hash("scale", Vector3.one,
                                          "time", starTime,
                                          "delay", starTime,
                                            "oncompletetarget",gameObject,
                                          "oncomplete", "ProcessEveryplay"
                                            ));
    }

    /// <summary>
    /// iTween calls this as the oncomplete of the button tweens and passes the button as the
    /// parameter, so that object must have a BoxCollider2D.
    /// </summary>
    void EnableCollider(GameObject obj)
    {
        obj.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Turning the colliders off again means that the next time the window opens, the buttons stay
    /// unclickable until their slide-in finishes.
    /// </summary>
    void DisableAllCollider()
    {
        MenuButton.GetComponent<BoxCollider2D>().enabled = false;
        RestartButton.GetComponent<BoxCollider2D>().enabled = false;
    }

    void ProcessStars(CameraMovement cameraMovement)
    {
        // Up to 5 attempts gives 3 stars, 6 to 10 gives 2 and more gives 1, so attempt 7 yields a
        // StarCount of 2.
        if (temporarySaver.attempt <= 5)
            StarCount = 3;
        else if (temporarySaver.attempt > 5 && temporarySaver.attempt <= 10)
            StarCount = 2;
        else
            StarCount = 1;

        // The loop runs once per star, so dailyStarsCount rises by StarCount. The switch depends
        // only on StarCount and sets the same sprites on each pass: with 2 stars it raises the
        // quest value twice and gilds the left and center stars. Case 0 is never reached because
        // StarCount is at least 1.
        for (int i = 0; i < StarCount; i++)
        {
            DailyQuest.IncreaseValue("dailyStarsCount");

            switch (StarCount)
            {   
                case 0:
                    break;
                case 1:
                    LeftStar.GetComponent<tk2dSprite>().SetSprite("GoldenStar");
                    break;
                case 2:
                    LeftStar.GetComponent<tk2dSprite>().SetSprite("GoldenStar");
                    CenterStar.GetComponent<tk2dSprite>().SetSprite("GoldenStar");
                    break;
                case 3:
                    LeftStar.GetComponent<tk2dSprite>().SetSprite("GoldenStar");
                    CenterStar.GetComponent<tk2dSprite>().SetSprite("GoldenStar");
                    RightStar.GetComponent<tk2dSprite>().SetSprite("GoldenStar");
                    break;
            }
        }

        // Coins are overwritten with the player's running total rather than added to.
        PlayerPrefsSerializer.Save("Coins", LevelManager.GetPlayer().GetComponent<PlayerController>().CurrentCoins);

        // The per-level key keeps the best star count, so a worse run never lowers it.
        if(PlayerPrefsSerializer.Load<int>("Level" + GameObject.FindWithTag("TileMap").name) < StarCount)
            PlayerPrefsSerializer.Save("Level" + GameObject.FindWithTag("TileMap").name, StarCount);

        var levelNumber = GameObject.FindWithTag("TileMap").name;
        Analytics.LevelFinish(int.Parse(levelNumber), temporarySaver.attempt, temporarySaver.CurrentCoins);
    }

    public void RestartLevel(tk2dUIItem obj)
    {
        // Clearing the attempts and the checkpoint flag makes the restart count from the first
        // attempt at the start of the level.
        temporarySaver.UseCheckpoint = false;
        temporarySaver.attempt = 0;
        Panel.transform.localScale = new Vector3(0.75f, 0.75f, 0.7f);
        gameObject.SetActive(false);
        DisableAllCollider();
        GameGUIManager.HideDarkBackground();
        LevelManager.RestartLevel();
        obj.GetComponent<tk2dButton>().UnPressButton();
        // temporarySaver.CurrentCoins is cleared on every exit path, so the next run's collect
        // count starts at zero.
        temporarySaver.CurrentCoins = 0;
    }

    public void ExitToMenu()
    {
        AdsManager.ShowInterstitialAds(AdsTag.after_finish_level);
        GameGUIManager.instance.LoadingScreen.SetActive(true);
        // The coroutine runs on this window, which stays active on this path.
        StartCoroutine(LoadLevel("Menu"));
        Analytics.FinishPopupReturnToMenu(int.Parse(GameObject.FindWithTag("TileMap").name), AttemptCount);
        temporarySaver.CurrentCoins = 0;
    }
		
	IEnumerator LoadLevel(string Name)
    {
        // Yielding the AsyncOperation keeps the coroutine alive until the scene has loaded, and
        // the MonoBehaviour that started it owns it.
        yield return SceneManager.LoadSceneAsync(Name);
    }

    public void OpenNextLevel()
    {
        AdsManager.ShowInterstitialAds(AdsTag.after_finish_level);
        GameGUIManager.instance.LoadingScreen.SetActive(true);
        GameGUIManager.instance.DarkBackground.SetActive(true);
        Panel.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        DisableAllCollider();
        GameGUIManager.HideDarkBackground();
        GameGUIManager.TransitionEffect(true);
        temporarySaver.CurrentCoins = 0;
        // When the zone has no level after levelIndex, temporarySaver keeps its level and the menu
        // is loaded instead.
        if (LevelLoader.CheckExistLevel(temporarySaver.zone, temporarySaver.levelIndex + 1))
        {
            temporarySaver.levelIndex += 1;
            temporarySaver.UseCheckpoint = false;
            temporarySaver.attempt = 0;
            Invoke("NextLevel", 1);
        }
        else
            MusicManager.Instance.StartCoroutine(LoadLevel("Menu"));
        // An inactive window cannot start coroutines or Invoke, so it is turned off only after the
        // Invoke above; the scene loads run on MusicManager.
        gameObject.SetActive(false);
    }

    public void NextLevel()
    {
        AdsManager.ShowInterstitialAds(AdsTag.after_finish_level);
        // Because the load is started on the MusicManager instance, it goes on after OpenNextLevel
        // has deactivated this window.
        MusicManager.Instance.StartCoroutine(LoadLevel("LoaderLevel"));
    }
}
