/*
 * Runs the level-select screen for the Hell zone. Each child button under HellButtons is drawn as
 * unlocked with progress or stars, or as locked. A level counts as unlocked when a
 * "Level{n}Progress" key exists in PlayerPrefs, and level 1 is unlocked in every case. Tapping a
 * locked level opens an unlock window priced by LevelsCost. Paying writes that key and redraws the
 * button, while tapping an unlocked one hands the level number to the loading screen. The button
 * column scrolls smoothly so the tvOS-focused icon stays in view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Levels : MonoBehaviour {
    
    public GameObject HellButtons;
    public GameObject SurfaceButtons;
    public Zones CurrentZone;

    public GameObject NextZoneButton;
    public GameObject PrevZoneButton;

    public tk2dTextMesh TitleText;

    public TemporarySaver temporarySaver;
    public Vector3 Offset;

    private tvOSController tvController;

    /// <summary>
    /// While true, Update keeps easing the button column toward FocusDestination.
    /// </summary>
    bool IsFocus = false;
    float FocusDestination;

	void Start () {
        tvController = HellButtons.GetComponent<tvOSController>();
        PaintLevels(HellButtons, Zones.Hell);
        FocusOnLevelIcon();

        if (PlayerPrefs.HasKey("Level1Progress"))
        {
            // Once level 1 has a saved progress key, the last child of the first child of
            // HellButtons is deactivated.
            GameObject topLevel = HellButtons.transform.GetChild(0).GetChild(HellButtons.transform.GetChild(0).childCount - 1).gameObject;
            topLevel.SetActive(false);
        }
    }

    public void FocusOnLevelIcon()
    {
        // Acts only when the tvOS controller's current layer and item indices fall inside its
        // lists and are above zero.
        if (tvController.Layers.Count > tvController.currentLayer && tvController.currentLayer > 0 && tvController.Layers[tvController.currentLayer].Items.Count > tvController.currentItem && tvController.currentItem > 0)
        {
            GameObject item = tvController.Layers[tvController.currentLayer].Items[tvController.currentItem].gameObject;
            // The remote, left and right navigation buttons are excluded, so the list does not
            // scroll for them.
            if (item.name != "AppleTVButton" && item.name != "LeftButton" && item.name != "RightButton")
            {
                // Maps the item's local y to a target height for the column. For example, an item
                // at y -3.7 gives (3.7 + 2.3) × 0.5 = 3.
                FocusDestination = (-item.transform.localPosition.y + 2.3f) * 0.5f;
                IsFocus = true;
                Focus();
            }
        }
    }

	void Update () {
        if(IsFocus)
        {
            Focus();
        }
	}

    void Focus()
    {
        // Moves the column a fraction of the remaining distance each frame (deltaTime × 10). It
        // stops once the height is approximately equal to the target.
        HellButtons.transform.position = new Vector3(HellButtons.transform.position.x, Mathf.Lerp(HellButtons.transform.position.y, FocusDestination, Time.deltaTime * 10f), HellButtons.transform.position.z);
        if (Mathf.Approximately(FocusDestination, HellButtons.transform.position.y))
        {
            IsFocus = false;
        }
    }

    public void PaintLevels(GameObject levelButtons, Zones zone)
    {
        // The last two children are not level buttons. With 12 children, indices 0–9 are painted,
        // and button i stands for level i + 1.
        for (int i = 0; i < (levelButtons.transform.childCount - 2); i++)
        {
            // Buttons from index 10 onward are always drawn locked.
            if (i < 10)
            {
                if (i == 0)
                {
                    SetAvailableLevel(levelButtons, i);
                }
                else
                {
                    if (i > 0 && PlayerPrefs.HasKey("Level" + (i+1) + "Progress"))
                    {
                        SetAvailableLevel(levelButtons, i);
                    }
                    else
                    {
                        SetUnavailableLevel(levelButtons, i);
                    }
                }
            }
            else
            {
                SetUnavailableLevel(levelButtons, i);
            }
        }
    }

    void SetAvailableLevel(GameObject levelButtons, int i)
    {
        // Hides child 3 of the button, which SetUnavailableLevel shows for locked levels.
        levelButtons.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
        float levelProgress = PlayerPrefsSerializer.Load<float>("Level" + (i + 1) + "Progress");
        // A completed level (about 100%) shows child 0 and turns the first N of its stars gold. N
        // is the saved "Level{n}" integer.
        if (Mathf.Approximately(levelProgress, 100f))
        {
            levelButtons.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
            for (int j = 0; j < PlayerPrefsSerializer.Load<int>("Level" + (i + 1)); j++)
            {
                levelButtons.transform.GetChild(i).transform.GetChild(0).transform.GetChild(j).transform.gameObject.GetComponent<tk2dSprite>().SetSprite("GoldenStar_small");
            }
        }
        else
        {
            levelButtons.transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(true);
            if (levelProgress > 0)
            {
                // Other levels show a rounded percentage in child 1. For example, 42.6 shows
                // "43%", and zero or missing progress shows "0%".
                levelButtons.transform.GetChild(i).transform.GetChild(1).gameObject.GetComponent<tk2dTextMesh>().text = Mathf.RoundToInt(levelProgress).ToString() + "%";
            }
            else
            {
                levelButtons.transform.GetChild(i).transform.GetChild(1).gameObject.GetComponent<tk2dTextMesh>().text = "0%";
            }
            levelButtons.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    void SetUnavailableLevel(GameObject levelButtons, int i)
    {
        GameObject levelButton = levelButtons.transform.GetChild(i).gameObject;
        levelButton.transform.GetChild(0).gameObject.SetActive(false);
        levelButton.transform.GetChild(3).gameObject.SetActive(true);
        levelButton.transform.GetChild(1).gameObject.SetActive(false);
    }

    void LoadLevel(tk2dUIItem obj)
    {
        // The button's object name is its level number.
        int levelIndex = int.Parse(obj.name);

        // A level is locked when it has no saved progress key, except level 1.
        if (!PlayerPrefs.HasKey("Level" + levelIndex + "Progress") && levelIndex != 1)
        {
            GameObject UnlockLevelWindow = GUIManager.instance.UnlockLevelWindow;
            GUIManager.ShowWindow(UnlockLevelWindow, HellButtons);
            GUIManager.ShowDarkBackground();
            // The unlock window takes the level number as its name, so its buttons can read it
            // back through their parent's name.
            UnlockLevelWindow.name = obj.name;
            UnlockLevelWindow.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = LocalizationText.GetText("UnlockLevel", "Unlock the $$ level for ### coins?").Replace("$$", UnlockLevelWindow.name).Replace("###", LevelsCost.GetLevelCost(int.Parse(UnlockLevelWindow.name)).ToString());
            // Affordability is judged from the main-screen coin label's text. The confirm button
            // turns translucent red when the coins fall short.
            if (int.Parse(GUIManager.instance.CoinsCouns_MainScreen.text) < LevelsCost.GetLevelCost(int.Parse(UnlockLevelWindow.name)))
            {
                UnlockLevelWindow.transform.GetChild(1).GetComponent<tk2dSlicedSprite>().color = new Color(1, 0, 0, 0.75f);
            }
            else
            {
                UnlockLevelWindow.transform.GetChild(1).GetComponent<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            GUIManager.instance.levels.GetComponent<tvOSController>().enabled = false;

            // Disabling the collider and the tvOS controller stops a second tap from starting
            // another load.
            obj.GetComponent<BoxCollider2D>().enabled = false;

            LoadingScreen.LoadLevel(int.Parse(obj.name));
        }
    }
    void LoadLevel_internal(int index)
    {
        // Prepares the saver for a fresh run, with no checkpoint, zero attempts and zero coins,
        // before loading the "LoaderLevel" scene.
        temporarySaver.zone = CurrentZone;
        temporarySaver.levelIndex = index;

        temporarySaver.UseCheckpoint = false;

        temporarySaver.attempt = 0;
        temporarySaver.CurrentCoins = 0;

        StartCoroutine(LoadLevel("LoaderLevel"));

        Analytics.LevelOpen(index);
    }

    public void CheckAvailableUnlockingLevel(tk2dUIItem obj)
    {
        // Unlocks when the label's coin count covers the level cost. Otherwise it closes the
        // unlock window and opens the shop.
        if (int.Parse(GUIManager.instance.CoinsCouns_MainScreen.text) >= LevelsCost.GetLevelCost(int.Parse(obj.transform.parent.name)))
        {
            UnlockLevel(obj);
        }
        else
        {
            GUIManager.HideDarkBackground();
            GUIManager.HideWindow(GUIManager.instance.UnlockLevelWindow);
            GUIManager.instance.ShowShopWindow();
        }
    }

    public void CloseUnlockWindow()
    {
        GUIManager.HideDarkBackground();
        GUIManager.HideWindow(GUIManager.instance.UnlockLevelWindow, HellButtons);
    }

    public void UnlockLevel(tk2dUIItem obj)
    {
        // Checks the cost again, because this method is also reachable without
        // CheckAvailableUnlockingLevel.
        if (int.Parse(GUIManager.instance.CoinsCouns_MainScreen.text) < LevelsCost.GetLevelCost(int.Parse(obj.transform.parent.name)))
        {
            CloseUnlockWindow();
            GUIManager.instance.ShowShopWindow();
        }
        else
        {
            // Saving progress 0 creates the key that PaintLevels and LoadLevel test, so the level
            // counts as unlocked from now on.
            PlayerPrefsSerializer.Save("Level" + obj.transform.parent.name + "Progress", 0f);
            PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") - LevelsCost.GetLevelCost(int.Parse(obj.transform.parent.name)));
            GUIManager.instance.CoinsCouns_MainScreen.text = PlayerPrefsSerializer.Load<int>("Coins") + "";
            // Redraws only the unlocked button, at index level number − 1.
            SetAvailableLevel(HellButtons, int.Parse(obj.transform.parent.name) - 1);
            CloseUnlockWindow();
            HellButtons.GetComponent<tvOSController>().enabled = true;

            Analytics.LevelUnlock(int.Parse(obj.transform.parent.name));
        }
    }
    private IEnumerator LoadLevel(string Name)
    {
        yield return SceneManager.LoadSceneAsync(Name);
    }
}
