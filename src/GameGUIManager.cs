/*
 * Drives the in-level interface: pause, finish, game-over, bonus and checkpoint windows, a dimming
 * background, a sliding transition cover and the "tap to start" hint. A single scene instance is
 * stored in Awake, and the static methods all reach their objects through it. Windows open by
 * scaling up from zero with a bounce and close by scaling down. Before each new tween, any running
 * tween of the same kind on that object is destroyed so the two never fight. Delayed callbacks run
 * through Invoke or iTween oncomplete, so the instance must stay alive until they fire.
 */
using UnityEngine;

public class GameGUIManager : MonoBehaviour
{

    /// <summary>
    /// True from a TransitionEffect(true) call until the next TransitionEffect(false).
    /// </summary>
    public static bool IsTransition = false;

    public GameObject DarkBackground;
    public GameObject DarkBackground2;
    public tk2dTextMesh Counter; // количество монеток
    public GameObject GameOverWindow;
    public GameObject GameOverWindow_wo_ads;
    public GameObject FinishWindow;
    public GameObject PauseWindow;
    public GameObject RewardWindow;
    public GameObject ExtraCoinsWindow;
    public GameObject LastCheckpointWindow;
    public GameObject LoadingScreen;
    public GameObject Transition;
    public GameObject PauseButton;
    public GameObject ShopButton;
    public GameObject ShopCloseButton;
    public GameObject ProgressBar;
    /// <summary>
    /// Assigned in Awake. Every static method dereferences it, so they can only be called after
    /// this component has woken in the scene.
    /// </summary>
    public static GameGUIManager instance { get; private set; }
    public tk2dTextMesh CoinsCountText;
    public DailyQuest dailyQuest;
    public GameObject TapToStartIcon;
    public tk2dTextMesh TapToStartText;
    public TemporarySaver temporarySaver;

    private GameObject playerSprite;
    void Awake()
    {
        instance = this;
    }
    void OnApplicationFocus(bool focus)
    {
        // Losing focus outside the editor while the player is in play opens the pause window.
        if(!focus && !Application.isEditor && LevelManager.GetPlayer().GetComponent<PlayerController>().IsGame)
        {
            ShowPauseWindow();
        }
    } 
    void Start()
    {
        // Fades the coin counter and its parent to full opacity over 0.6 s.
        iTween.ColorTo(CoinsCountText.transform.parent.gameObject, iTween.Hash("a", 1f, "time", 0.6f));
        iTween.ColorTo(CoinsCountText.transform.gameObject, iTween.Hash("a", 1f, "time", 0.6f));
        if (TapToStartIcon != null && TapToStartText != null)
        {
            // Skipped when either hint object is not assigned.
            SetupTapToStart();
        }
        // Clears the checkpoint at scene start. GameOverWindowGUI treats a zero position as "no
        // checkpoint reached" and restarts the level instead of offering a restore.
        temporarySaver.CheckpointPosition = Vector3.zero;
    }
    public static void ShowFinishWindow()
    {
        ShowDarkBackground();
        instance.FinishWindow.SetActive(true);
    }
    public static void ShowGameOverWindow()
    {
        // Mobile builds use GameOverWindow and other platforms use GameOverWindow_wo_ads. Each is
        // shown only if it is assigned.
        if (GUIManager.IsMobilePlatform())
        {
            if (instance.GameOverWindow)
            {
                ShowWindow(instance.GameOverWindow, null);
            }
        }
        else
        {
            if (instance.GameOverWindow_wo_ads)
            {
                ShowWindow(instance.GameOverWindow_wo_ads, null);
            }
        }
    }
    public static void ShowLastCheckpointWindow()
    {
        ShowWindow(instance.LastCheckpointWindow, null);
        ShowDarkBackground();
    }
    public static void ShowProgressBar(bool show)
    {
        instance.ProgressBar.SetActive(show);
    }

    public void ShowPauseWindow()
    {
        // Pause is refused while a finish or game-over window is open, so it cannot stack on top
        // of them.
        if (instance.FinishWindow.activeSelf || (instance.GameOverWindow && instance.GameOverWindow.activeSelf)
            || (instance.GameOverWindow_wo_ads && instance.GameOverWindow_wo_ads.activeSelf))
            return;
        ShowWindow(PauseWindow);
        ShowDarkBackground();
    }

    public void CloseBonusWindow(tk2dUIItem obj)
    {
        HideWindow(obj.transform.parent.gameObject);
        instance.DarkBackground2.SetActive(false);
    }

    public static void ShowBonusWindow()
    {
        PlayerController player = LevelManager.GetPlayer().GetComponent<PlayerController>();
        ShowWindow(instance.ExtraCoinsWindow);
        instance.DarkBackground2.SetActive(true);
        // The bonus is 10% of the run's coins, rounded. For example, 237 coins gives 23.7, which
        // becomes 24 and replaces "$$" in the localized text.
        instance.ExtraCoinsWindow.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = LocalizationText.GetText("rewardText_share", "You got $$ extra coins!").Replace("$$", Mathf.RoundToInt(player.temporarySaver.CurrentCoins * 0.1f).ToString());
    }

    public void ShowDailyQuestsWindow()
    {
        DailyQuest.ShowDailyQuestsWindow();
    }

    void SetupTapToStart()
    {
        Bounds textBounds = TapToStartText.GetEstimatedMeshBoundsForString(LocalizationText.GetText("tapToStart", "Tap to start"));
        // Places the icon to the left of the text by half the text's estimated width plus 0.6
        // units. A 4-unit-wide string puts it 2.6 units left of the text's position.
        TapToStartIcon.transform.position = TapToStartText.transform.position - new Vector3(textBounds.size.x / 2f + 0.6f, 0, 0);
    }

    public static void TransitionEffect(bool Hide)
    {
        if (Hide)
        {
            // Slides the cover in to local x -55 over 0.5 s.
            iTween.MoveTo(instance.Transition, iTween.Hash("x", -55f, "time", 0.5f, "islocal", true));

            IsTransition = true;
        }
        else
        {
            IsTransition = false;
            iTween.MoveTo(instance.Transition, iTween.Hash("x", 20f, "time", 1f, "islocal", true));
            // After the 1 s slide out to x 20 has finished, RestoreTransition snaps the cover back
            // to x -130, so the next slide-in starts from the left again.
            instance.Invoke("RestoreTransition", 1.1f);

        }
    }

    void RestoreTransition()
    {
        Transition.transform.localPosition = new Vector3(-130, Transition.transform.localPosition.y, Transition.transform.localPosition.z);
    }

    public static void ShowDarkBackground()
    {
        iTween component = instance.DarkBackground.gameObject.GetComponent<iTween>();
        // Removes a colour tween still running, such as a fade-out whose completion would
        // deactivate the background, before fading back in to 65% alpha.
        if (component != null && component.type == "color")
        {
            Destroy(component);
        }
        instance.DarkBackground.gameObject.SetActive(true);
        iTween.ColorTo(instance.DarkBackground.gameObject, iTween.Hash("a", 0.65f, "time", 0.6f));
    }

    public static void HideDarkBackground()
    {
        iTween component = instance.DarkBackground.gameObject.GetComponent<iTween>();
        if (component != null && component.type == "color")
        {
            Destroy(component);
        }

        // Fades to zero alpha, and only then deactivates the object through
        // HideDarkBackground_internal.
        iTween.ColorTo(instance.DarkBackground.gameObject, iTween.Hash("a", 0f, "time", 0.6f, "oncompletetarget", instance.gameObject, "oncomplete", "HideDarkBackground_internal"));
    }

    void HideDarkBackground_internal()
    {
        DarkBackground.SetActive(false);
    }

    public static void ShowWindow(GameObject window, GameObject oldWindow = null)
    {
        // The window starts at zero scale and bounces up to 1 over 0.6 s.
        window.transform.localScale = new Vector3(0, 0, 0);
        window.SetActive(true);
        // Only the most recently shown window is remembered. If two windows open within 0.7 s,
        // both delayed RestoreWindowScale calls act on the second one.
        instance.tmpWindow = window;
        iTween component = window.GetComponent<iTween>();
        if (component != null && component.type == "scale")
        {
            Destroy(component);
        }
        iTween.ScaleTo(window, iTween.Hash(
            "scale", new Vector3(1, 1, 1),
            "time", 0.6f,
            "easetype", iTween.EaseType.easeOutBounce,
            "islocal", true,
            "includechildren", false));
        if (window.GetComponent<tvOSController>())
        {
            // Moves tvOS remote navigation into the new window, passing the window it came from.
            tvOSController.ChangeController(window, oldWindow);
        }
        // Forces scale 1 shortly after the bounce ends, in case the tween was interrupted short of
        // it.
        instance.Invoke("RestoreWindowScale", 0.7f);
    }

    private GameObject tmpWindow;
    public void RestoreWindowScale()
    {
        tmpWindow.transform.localScale = Vector3.one;
    }

    public static void HideWindow(GameObject window, GameObject focusObject = null)
    {
        iTween component = window.GetComponent<iTween>();
        if (component != null && component.type == "scale")
        {
            Destroy(component);
        }
        iTween.ScaleTo(window, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.2f,
            "easetype", iTween.EaseType.easeInCubic,
            "oncomletetarget", instance.gameObject,
            "oncomplete", "HideWindow_internal",
            "oncompleteparams", window,
            "includechildren", false));
        // When a focus target is given, tvOS navigation returns to it from the closing window.
        if (focusObject != null)
        {
            tvOSController.ChangeController(focusObject, window);
        }
        window.SetActive(false);
    }

}
