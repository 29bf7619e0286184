/*
 * Shows the daily bonus popup. On Awake it picks a coin reward from Days, writes it into the win
 * text and tints the first Days day sprites, and it turns off the GUIManager's tvOSController.
 * Closing the window adds Reward to the saved Coins, refreshes the main-screen counter and
 * animates the panel away, either directly or through DoubleReward after a rewarded video.
 */
using System;
using UnityEngine;

public class DailyBonusGUI : MonoBehaviour {

    public tk2dTextMesh wonText;
    public tk2dSlicedSprite[] daysSprite;
    int Reward;
    public int Days;
    public GameObject darkBackground;
    public GameObject panel;

    public GameObject VideoNotAvailableWindow;

    public static DailyBonusGUI instance { get; private set; }

    void Awake()
    {
        // Reward must be set before SetupWindow prints it, and Days is read here, so Days must
        // already hold its value when the object wakes.
        Reward = GetReward();
        GUIManager.instance.GetComponent<tvOSController>().enabled = false;
        SetupWindow();
        instance = this;

       
    }
    
    void Start () {
        iTween.ColorTo(darkBackground, iTween.Hash("a", 0.65f, "time", 0.6f));
    }

    public void ShowRewardedAd()
    {
        if(!AdsManager.ShowRewardedVideoAds(RewardVideoPlace.DailyBonus))
        {
            ShowVideoNotAvailable();
        }
    }

    public void DoubleReward()
    {
        //double
        Reward *= 2;
        // Doubling happens before CloseWindow, which is the step that banks Reward, so day 3 pays
        // 2000 instead of 1000.
        CloseWindow();
        GameObject.FindGameObjectWithTag("GUI").GetComponent<GUIManager>().ShowDoubleRewardWindow();
        Analytics.DailyBonusDoubleReward(Days);
    }

    void SetupWindow()
    {
        wonText.text = LocalizationText.GetText("dailyBonus_win_text","You won $$$ coins!").Replace("$$$", Reward.ToString());

        // daysSprite needs at least Days entries, and a Days of 0 or less tints none.
        for(int i = 0; i < Days; i++)
        {
            daysSprite[i].color = new Color(0.725f, 1f, 0f);
        }
    }

    public void CloseWindow()
    {
        GUIManager.instance.GetComponent<tvOSController>().enabled = true;
        PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") + Reward);
        GameObject.FindGameObjectWithTag("GUI").GetComponent<GUIManager>().CoinsCouns_MainScreen.text = PlayerPrefsSerializer.Load<int>("Coins") + string.Empty;

        Analytics.DailyBonusPopupShown(Days);
        Analytics.DailyBonusReward(Days);

        iTween.ScaleTo(panel, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInCubic));
        iTween.ColorTo(darkBackground, iTween.Hash("a", 0f, "time", 0.6f));

        // The delay matches the 0.2 s scale tween, so the window is turned off once the panel has
        // shrunk to zero.
        Invoke("HideWindow_internal", 0.2f);
    }

    void HideWindow_internal()
    {
        panel.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    int GetReward()
    {
        // Each day adds 250 coins, from 500 on day 1 up to 1500 on day 5, and any other Days falls
        // back to 500.
        switch (Days)
        {
            case 1: return 500;
            case 2: return 750;
            case 3: return 1000;
            case 4: return 1250;
            case 5: return 1500;
            default: return 500;
               
                
        }
    }

    public void ShowVideoNotAvailable()
    {
        VideoNotAvailableWindow.SetActive(true);
    }

    public void HideVideoNotAvaliable()
    {
        VideoNotAvailableWindow.SetActive(false);
    }
	
}
