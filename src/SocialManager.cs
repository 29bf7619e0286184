/*
 * Shares a screenshot through SPShareUtility and, outside the Menu scene, grants a one-time coin
 * bonus. Awake publishes the component as the static instance, so the static Sharing call only
 * works after Awake has run. getBonus blocks repeat bonuses until Sharing_resetBonus clears it.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SocialManager : MonoBehaviour
{    
    public Texture2D imageToShare;    
    public static bool getBonus = false;    
    public static SocialManager instance{get; private set;}

    public static void Sharing ()
    {
        instance.Sharing_internal (null);        
    }
    
    public void Sharing_internal (tk2dUIItem obj)
    {
        instance.StartCoroutine (instance.SharingWithScreenShot ());        
    }
    
    public static void Sharing_resetBonus ()
    {
        getBonus = false;
    }
    
    IEnumerator SharingWithScreenShot ()
    {        
        // The screen is read only at the end of the frame, when rendering is complete.
        yield return new WaitForEndOfFrame ();
        int width = Screen.width;
        int height = Screen.height;        
        Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);            
        tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
        tex.Apply ();
        SPShareUtility.ShareMedia (LocalizationText.GetText ("share_caption", "Beat Rush"), LocalizationText.GetText ("share_message", "I am addicted to #BeatRush https://share.example/beatrush"), tex);
        // The bonus is given at most once until Sharing_resetBonus is called.
        if (SceneManager.GetActiveScene ().name != "Menu" && !getBonus)
        {
            AddBonus();
        }
        Destroy (tex);
    }	
    
    public static void AddBonus ()
    {
        getBonus = true;
        PlayerController currentPlayer = LevelManager.GetPlayer ().GetComponent<PlayerController> ();
        // The saved total is current coins plus 10% of the temporarySaver coins, rounded: 100
        // coins with 47 temporary gives 100 + 5 = 105.
        PlayerPrefsSerializer.Save ("Coins", currentPlayer.CurrentCoins + Mathf.RoundToInt (currentPlayer.temporarySaver.CurrentCoins * 0.1f));
        GameGUIManager.ShowBonusWindow ();
        GameManager.UnlockAchievement ("Sharing");
        // The TileMap object's name is parsed as an int, so a non-numeric name throws a
        // FormatException.
        Analytics.SharingCalling (int.Parse (GameObject.FindWithTag ("TileMap").name), Mathf.RoundToInt (currentPlayer.temporarySaver.CurrentCoins * 0.1f));
    }

    void Awake ()
    {        
        // If several SocialManager objects wake, the last one to run Awake becomes instance.
        instance = this;
    }
}
