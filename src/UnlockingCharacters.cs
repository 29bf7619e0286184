/*
 * Tracks character unlocks as PlayerPrefs flags keyed "Type_custom", such as "MusicBoy_3", and
 * grants achievements based on how many are set. UnlockLevel maps level indices to characters, and
 * UnlockCharacter saves a new flag and slides in an info bar. UnlockAllCharacters goes through
 * CustomizationGUI.SetUnlocking, so an open carousel is recolored too.
 */
using UnityEngine;

public class UnlockingCharacters : MonoBehaviour {

    public static UnlockingCharacters Instance
    {
        get;
        private set;
    }
    void Awake()
    {
        UnlockingCharacters.Instance = this;
    }
    public static void UnlockLevel(int index)
    {

        // Levels 1 to 7 alternate between male and female customs 1 to 4; other indices unlock
        // nothing but still recheck achievements.
        switch (index)
        {

            case 1:
                UnlockCharacter(CharactersName.MusicBoy, 1);
                break;
            case 2:
                UnlockCharacter(CharactersName.FemaleCharacter, 1);
                break;
            case 3:
                UnlockCharacter(CharactersName.MusicBoy, 2);
                break;
            case 4:
                UnlockCharacter(CharactersName.FemaleCharacter, 2);
                break;
            case 5:
                UnlockCharacter(CharactersName.MusicBoy, 3);
                break;
            case 6:
                UnlockCharacter(CharactersName.FemaleCharacter, 3);
                break;
            case 7:
                UnlockCharacter(CharactersName.MusicBoy, 4);
                break;
        }
        CheckAchievements();
    }

    public static void UnlockAllCharacters()
    {
        for(int i = 0; i <= 10; i++)
        {
            CustomizationGUI.SetUnlocking(CharactersName.FemaleCharacter, i);
        }

        for (int i = 0; i <= 11; i++)
        {
            CustomizationGUI.SetUnlocking(CharactersName.MusicBoy, i);
        }
        CheckAchievements();
    }


    public static void UnlockCharacter(CharactersName type, int index)
    {
        // Characters that are already unlocked show no info bar and are not saved again.
        if(!CheckUnlocking(type, index))
        {
            Instance.ShowInfobar();
            PlayerPrefsSerializer.Save(type + "_" + index, true);
        }
        CheckAchievements();
    }

    /// <summary>
    /// Counts female customs 0–10 and male customs 0–11, 23 flags in all. Five unlocked grant
    /// TheTeam, and all 23 grant EveryoneIsHere.
    /// </summary>
    public static void CheckAchievements()
    {
        //Dirty way for unlocking Achievements.
        //Dirty, but worked fast and easy.

        int counter = 0;

        for (int i = 0; i <= 10; i++)
        {
            if(CheckUnlocking(CharactersName.FemaleCharacter, i))
            {
                counter++;
            }
        }

        for (int i = 0; i <= 11; i++)
        {
            if (CheckUnlocking(CharactersName.MusicBoy, i))
            {
                counter++;
            }
        }

        if(counter >= 5)
        {
            GameManager.UnlockAchievement("TheTeam");
        }

        if (counter >= 23)
        {
            GameManager.UnlockAchievement("EveryoneIsHere");
        }
    }

    public GameObject infobar;
    void ShowInfobar()
    {
        MusicManager.PlaySFX(SfxType.NEW_CHARACTER);
        Debug.Log(DailyQuest.IsShowInfoBar());
        // Slides the bar to y -1.5 or 0 over 2 s, depending on DailyQuest.IsShowInfoBar, then
        // after 4 s moves it up to y 10 over 12 s.
        iTween.MoveTo(infobar, iTween.Hash("y", DailyQuest.IsShowInfoBar()? -1.5f : 0f, "time", 2, "islocal", true));
        iTween.MoveTo(infobar, iTween.Hash("y", 10, "time", 12, "islocal", true, "delay", 4 ));
    }
    public static bool CheckUnlocking(CharactersName type, int index)
    {
        return PlayerPrefsSerializer.Load<bool>(type + "_" + index);
    }

    public static void IncreaseInPlayerPrefs(string tag)
    {
        // Increments the int counter stored under "Unlock" + tag.
        PlayerPrefsSerializer.Save("Unlock" + tag, PlayerPrefsSerializer.Load<int>("Unlock" + tag) + 1);
    }
}
