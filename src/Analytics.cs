/*
 * Forwards named gameplay, shop, level, bonus, quest and settings events to as many as three
 * analytics back ends: the Google Analytics v4 plugin, a Flurry singleton and Unity Analytics.
 * Each static method builds that event's name and parameters by string concatenation and passes
 * them to each back end in turn, so no state is kept between calls and no order of calls is
 * required. Flurry parameters are formatted as strings, while Unity Analytics gets the raw ints
 * and floats. A few methods also record a Google Analytics screen view, and the coin, unlock-all
 * and no-ads purchase methods add a Unity Analytics transaction.
 */
using UnityEngine;
using System.Collections.Generic;

#region Analytics Impl

/// <summary>
/// Every member is static, so callers need no instance of this MonoBehaviour. Because the class is
/// itself named Analytics, Unity's API must be written as UnityEngine.Analytics.Analytics; a bare
/// Analytics would resolve to this class.
/// </summary>
public class Analytics : MonoBehaviour
{
    public static void LaunchSession(int session_number)
    {
        // Google Analytics takes category, action and label, so session 3 is logged as LAUNCH /
        // SESSIONS_3 / START. Flurry gets the number as the string "3", and Unity Analytics gets
        // the int 3.
        GoogleAnalyticsV4.getInstance().LogEvent("LAUNCH", "SESSIONS_"+session_number, "START");
        MonoSingleton<Flurry>.Instance.LogEvent("LAUNCH_SESSION_START", new Dictionary<string, string>{{"session_number", ""+session_number}});
        UnityEngine.Analytics.Analytics.CustomEvent("LAUNCH_SESSION_START", new Dictionary<string, object>{{"session_number", session_number}});
    }

    //Character
    public static void CharacterSelect(string characterName)
    {
        // The character name is folded into the action here and into the event name below, so each
        // character becomes its own distinct event, e.g. "Red" gives CHARACTER_Red_SELECT. A null
        // name concatenates as empty text and gives CHARACTER__SELECT.
        GoogleAnalyticsV4.getInstance().LogEvent("CHARACTER", "SELECT_"+characterName);
        MonoSingleton<Flurry>.Instance.LogEvent("CHARACTER_" + characterName + "_SELECT");
        // Unity Analytics is passed an empty dictionary rather than null because the event has no
        // parameters.
        UnityEngine.Analytics.Analytics.CustomEvent("CHARACTER_" + characterName + "_SELECT", new Dictionary<string, object>());
    }

    public static void CharacterUnlock(string characterName)
    {
        // Same naming scheme as CharacterSelect, with UNLOCK in place of SELECT, so reports see
        // selects and unlocks of one character as separate events.
        GoogleAnalyticsV4.getInstance().LogEvent("CHARACTER", "UNLOCK_" + characterName);
        MonoSingleton<Flurry>.Instance.LogEvent("CHARACTER_" + characterName + "_UNLOCK");
        UnityEngine.Analytics.Analytics.CustomEvent("CHARACTER_" + characterName + "_UNLOCK", new Dictionary<string, object>());
    }

    // Shop
    public static void ShopPopupShown(string reason)
    {
        // The reason string goes into the Google Analytics action, e.g. POPUP_reason, but is sent
        // to Flurry and Unity Analytics as a "reason" parameter under one fixed event name.
        GoogleAnalyticsV4.getInstance().LogEvent("SHOP", "POPUP_" + reason, "SHOWN");
        MonoSingleton<Flurry>.Instance.LogEvent("SHOP_POPUP_SHOWN", new Dictionary<string, string>{{"reason", reason}});
        UnityEngine.Analytics.Analytics.CustomEvent("SHOP_POPUP_SHOWN", new Dictionary<string, object>{{"reason", reason}});
        // A SHOP screen view is recorded after the three events, so a shop popup counts both as an
        // event and as a screen in Google Analytics.
        GoogleAnalyticsV4.getInstance().LogScreen("SHOP");
    }

    public static void ShopCoinsBuy(int count, int level_index = 0)
    {
        // The fourth Google Analytics argument is the numeric event value, which here carries
        // level_index; it defaults to 0 when a purchase is not tied to a level.
        GoogleAnalyticsV4.getInstance().LogEvent("SHOP", "COINS", "BUY_"+count, level_index);
        MonoSingleton<Flurry>.Instance.LogEvent("SHOP_COINS_BUY", new Dictionary<string, string>{{"count", ""+count}, {"level_index", ""+level_index}});
        // Here count is converted to a string before it goes to Unity Analytics, while level_index
        // stays an int, so Unity receives the two parameters with different types.
        UnityEngine.Analytics.Analytics.CustomEvent("SHOP_COINS_BUY", new Dictionary<string, object>{{"count", ""+count}, {"level_index", level_index}});
        // Only the four pack sizes listed below produce a revenue transaction; any other count
        // sends the three custom events and nothing more. For example, count 5000 picks
        // SKU.add_5k_coins and reports that SKU's product id, price amount and currency code as
        // read from Store.
        switch (count)
        {
            case 1000:
                UnityEngine.Analytics.Analytics.Transaction(Store.GetSKU(SKU.add_1k_coins), Store.GetPriceAmount(SKU.add_1k_coins), Store.GetPriceCode(SKU.add_1k_coins));
                break;
            case 5000:
                UnityEngine.Analytics.Analytics.Transaction(Store.GetSKU(SKU.add_5k_coins), Store.GetPriceAmount(SKU.add_5k_coins), Store.GetPriceCode(SKU.add_5k_coins));
                break;
            case 15000:
                UnityEngine.Analytics.Analytics.Transaction(Store.GetSKU(SKU.add_15k_coins), Store.GetPriceAmount(SKU.add_15k_coins), Store.GetPriceCode(SKU.add_15k_coins));
                break;
            case 50000:
                UnityEngine.Analytics.Analytics.Transaction(Store.GetSKU(SKU.add_50k_coins), Store.GetPriceAmount(SKU.add_50k_coins), Store.GetPriceCode(SKU.add_50k_coins));
                break;
        }
    }

    public static void ShopCharactersUnlockAll()
    {
        // Buying all characters has no parameters; revenue is carried only by the Unity Analytics
        // transaction that follows.
        GoogleAnalyticsV4.getInstance().LogEvent("SHOP", "UNLOCK_ALL_CHARACTERS");
        MonoSingleton<Flurry>.Instance.LogEvent("SHOP_CHARACTERS_UNLOCK_ALL");
        UnityEngine.Analytics.Analytics.CustomEvent("SHOP_CHARACTERS_UNLOCK_ALL", new Dictionary<string, object>());
        // The product id, price and currency are all read from Store for the same SKU, so they
        // stay consistent with each other.
        UnityEngine.Analytics.Analytics.Transaction(Store.GetSKU(SKU.unlock_all_characters), Store.GetPriceAmount(SKU.unlock_all_characters), Store.GetPriceCode(SKU.unlock_all_characters));
    }

    public static void ShopNoAdsBuy()
    {
        // Like the unlock-all purchase, this pairs three parameterless events with a Unity
        // Analytics transaction for the remove_ads SKU.
        GoogleAnalyticsV4.getInstance().LogEvent("SHOP", "NOADS_BUY");
        MonoSingleton<Flurry>.Instance.LogEvent("SHOP_NOADS_BUY");
        UnityEngine.Analytics.Analytics.CustomEvent("SHOP_NOADS_BUY", new Dictionary<string, object>());
        UnityEngine.Analytics.Analytics.Transaction(Store.GetSKU(SKU.remove_ads), Store.GetPriceAmount(SKU.remove_ads), Store.GetPriceCode(SKU.remove_ads));
    }

    public static void ShopVideoView(int current_coins_count)
    {
        // The player's coin balance at the moment of the video view is sent as the Google
        // Analytics event value, and as a parameter to the other two back ends.
        GoogleAnalyticsV4.getInstance().LogEvent("SHOP", "VIDEO", "VIEW", current_coins_count);
        MonoSingleton<Flurry>.Instance.LogEvent("SHOP_VIDEO_VIEW", new Dictionary<string, string> { { "current_coins_count", "" + current_coins_count } });
        UnityEngine.Analytics.Analytics.CustomEvent("SHOP_VIDEO_VIEW", new Dictionary<string, object> { {"current_coins_count", current_coins_count } });
    }

    public static void ShopPurchasesRestore()
    {
        // Only the fact of a restore is logged; no SKU or transaction is reported for restored
        // purchases.
        GoogleAnalyticsV4.getInstance().LogEvent("SHOP", "PURCHASES_RESTORE");
        MonoSingleton<Flurry>.Instance.LogEvent("SHOP_PURCHASES_RESTORE");
        UnityEngine.Analytics.Analytics.CustomEvent("SHOP_PURCHASES_RESTORE", new Dictionary<string, object>());
    }

    //Level
    public static void LevelUnlock(int level_index)
    {
        // The level index is folded into the action and the event names, e.g. level 4 gives
        // UNLOCK_4 and LEVEL_4_UNLOCK, so each level is a separate event.
        GoogleAnalyticsV4.getInstance().LogEvent("LEVEL", "UNLOCK_" + level_index);
        MonoSingleton<Flurry>.Instance.LogEvent("LEVEL_" + level_index + "_UNLOCK");
        UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_" + level_index + "_UNLOCK", new Dictionary<string, object>());
    }

    public static void LevelOpen(int level_index)
    {
        GoogleAnalyticsV4.getInstance().LogEvent("LEVEL", "OPEN_" + level_index);
        MonoSingleton<Flurry>.Instance.LogEvent("LEVEL_" + level_index + "_OPEN");
        UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_" + level_index + "_OPEN", new Dictionary<string, object>());
        // Opening a level also records a screen view named after the level, e.g. LEVEL_4.
        GoogleAnalyticsV4.getInstance().LogScreen("LEVEL_" + level_index);
    }

    public static void FinishPopupReturnToMenu(int level_index, int attemps_count)
    {
        // Google Analytics gets the attempt count as the label text, whereas Flurry and Unity
        // Analytics receive it under the key attempts_count; the parameter is spelled
        // attemps_count but the key is not.
        GoogleAnalyticsV4.getInstance().LogEvent("FINISH", "RETURN_TO_MENU_ON_LEVEL_"+level_index, "" + attemps_count);
        MonoSingleton<Flurry>.Instance.LogEvent("FINISH_POPUP_RETURN_TO_MENU", new Dictionary<string, string>{{"level_index", ""+level_index}, {"attempts_count", ""+attemps_count}});
        UnityEngine.Analytics.Analytics.CustomEvent("FINISH_POPUP_RETURN_TO_MENU", new Dictionary<string, object>{{"level_index", level_index}, {"attempts_count", attemps_count}});
    }

    public static void GameOverPopupReturnToMenu(int level_index, int attemps_count)
    {
        // Mirrors FinishPopupReturnToMenu under the GAMEOVER category, with the same parameters
        // and keys.
        GoogleAnalyticsV4.getInstance().LogEvent("GAMEOVER", "RETURN_TO_MENU_ON_LEVEL_" + level_index, "" + attemps_count);
        MonoSingleton<Flurry>.Instance.LogEvent("GAMEOVER_POPUP_RETURN_TO_MENU", new Dictionary<string, string> { { "level_index", "" + level_index }, { "attempts_count", "" + attemps_count } });
        UnityEngine.Analytics.Analytics.CustomEvent("GAMEOVER_POPUP_RETURN_TO_MENU", new Dictionary<string, object> { { "level_index", level_index }, { "attempts_count", attemps_count } });
    }

    public static void PausePopupReturnToMenu(int level_index, float progress)
    {
        // Progress is a float, and ""+progress formats it with the current culture, so 0.5 can
        // become "0,5" in some locales for the Google Analytics label and the Flurry parameter;
        // Unity Analytics receives the float itself.
        GoogleAnalyticsV4.getInstance().LogEvent("PAUSE", "RETURN_TO_MENU_ON_LEVEL_" + level_index, "" + progress);
        MonoSingleton<Flurry>.Instance.LogEvent("PAUSE_POPUP_RETURN_TO_MENU", new Dictionary<string, string> { { "level_index", "" + level_index }, { "progress", "" + progress } });
        UnityEngine.Analytics.Analytics.CustomEvent("PAUSE_POPUP_RETURN_TO_MENU", new Dictionary<string, object> { { "level_index", level_index }, { "progress", progress } });
    }

    public static void PausePopupRestart(int level_index, float progress)
    {
        // Same shape as PausePopupReturnToMenu, with RESTART_ and the level index as the Google
        // Analytics action.
        GoogleAnalyticsV4.getInstance().LogEvent("PAUSE", "RESTART_"+level_index, ""+progress);
        MonoSingleton<Flurry>.Instance.LogEvent("PAUSE_POPUP_RESTART", new Dictionary<string, string> { { "level_index", "" + level_index }, { "progress", "" + progress } });
        UnityEngine.Analytics.Analytics.CustomEvent("PAUSE_POPUP_RESTART", new Dictionary<string, object> { { "level_index", level_index }, { "progress", progress } });
    }

    public static void PausePopupShown()
    {
        // Showing, resuming and leaving the pause popup are logged as separate events, so they can
        // be counted against one another.
        GoogleAnalyticsV4.getInstance().LogEvent("PAUSE", "POPUP_SHOWN");
        MonoSingleton<Flurry>.Instance.LogEvent("PAUSE_POPUP_SHOWN");
        UnityEngine.Analytics.Analytics.CustomEvent("PAUSE_POPUP_SHOWN", new Dictionary<string, object>());
    }

    public static void PausePopupResume()
    {
        GoogleAnalyticsV4.getInstance().LogEvent("PAUSE", "POPUP_RESUME");
        MonoSingleton<Flurry>.Instance.LogEvent("PAUSE_POPUP_RESUME");
        UnityEngine.Analytics.Analytics.CustomEvent("PAUSE_POPUP_RESUME", new Dictionary<string, object>());
    }

    public static void LevelRestart(int level_index, int progress)
    {
        // Unlike the pause events, progress here is an int, and Flurry and Unity Analytics put the
        // level index into the event name rather than into a parameter.
        GoogleAnalyticsV4.getInstance().LogEvent("LEVEL", "RESTART_" + level_index, "" + progress);
        MonoSingleton<Flurry>.Instance.LogEvent("LEVEL_"+level_index+"_RESTART", new Dictionary<string, string> { { "progress", "" + progress } });
        UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_" + level_index + "_RESTART", new Dictionary<string, object> {{"progress", progress}});
    }

    public static void LevelCheckpoint(int level_index, int progress, int cost)
    {
        // Both the level and the progress go into the Google Analytics action, and the cost
        // becomes the label: level 2, progress 40, cost 100 gives LEVEL / CHECKPOINT_2_40 / "100".
        // Flurry and Unity Analytics use LEVEL_2_CHECKPOINT with progress and cost as parameters.
        GoogleAnalyticsV4.getInstance().LogEvent("LEVEL", "CHECKPOINT_" + level_index + "_" + progress, "" + cost);
        MonoSingleton<Flurry>.Instance.LogEvent("LEVEL_" + level_index + "_CHECKPOINT", new Dictionary<string, string> { { "progress", "" + progress }, {"cost", cost+""} });
        UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_" + level_index + "_CHECKPOINT", new Dictionary<string, object> { { "progress", progress } , { "cost", cost }});
    }

    public static void LevelFinish(int level_index, int attempts_count, int coins_count)
    {
        // Google Analytics carries only the attempt count as its label; coins_count is reported
        // only to Flurry and Unity Analytics.
        GoogleAnalyticsV4.getInstance().LogEvent("LEVEL", "FINISH_" + level_index, "" + attempts_count);
        MonoSingleton<Flurry>.Instance.LogEvent("LEVEL_" + level_index + "_FINISH", new Dictionary<string, string>{{"attempts_count", ""+attempts_count}, {"coins_count", ""+coins_count}});
        UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_" + level_index + "_FINISH", new Dictionary<string, object> { { "attempts_count", attempts_count }, { "coins_count", coins_count } });
        // A FINISH_LEVEL_n screen view is logged after the finish events.
        GoogleAnalyticsV4.getInstance().LogScreen("FINISH_LEVEL_" + level_index);
    }

    public static void LevelRestore(int level_index, int progress, int cost)
    {
        // Follows the checkpoint layout: level 3, progress 60, cost 50 gives LEVEL / RESTORE_3_60
        // / "50" and the event LEVEL_3_RESTORE with progress and cost.
        GoogleAnalyticsV4.getInstance().LogEvent("LEVEL", "RESTORE_" + level_index + "_" + progress, "" + cost);
        MonoSingleton<Flurry>.Instance.LogEvent("LEVEL_" + level_index + "_RESTORE", new Dictionary<string, string> { { "progress", "" + progress }, { "cost", "" + cost } });
        UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_" + level_index + "_RESTORE", new Dictionary<string, object>{{"progress", progress}, {"cost", cost}});
    }

    public static void LevelVideoView(int level_index, int progress, int coins_count)
    {
        // Progress goes into the Google Analytics label, while the coin count reaches only Flurry
        // and Unity Analytics, which use one fixed event name and keep the level as a parameter.
        GoogleAnalyticsV4.getInstance().LogEvent("LEVEL", "VIEW_VIDEO_" + level_index, "" + progress);
        MonoSingleton<Flurry>.Instance.LogEvent("LEVEL_VIDEO_VIEW", new Dictionary<string, string> { { "level_index", "" + level_index }, { "progress", "" + progress }, {"coins_count", ""+coins_count} });
        UnityEngine.Analytics.Analytics.CustomEvent("LEVEL_VIDEO_VIEW", new Dictionary<string, object> { { "level_index", level_index }, { "progress", progress }, {"coins_count", coins_count} });
    }

    public static void SharingCalling(int level_index, int get_coins)
    {
        // The coin amount from sharing becomes the Google Analytics label, and the level index
        // goes into the action.
        GoogleAnalyticsV4.getInstance().LogEvent("SHARING", "CALLING_" + level_index, ""+get_coins);
        MonoSingleton<Flurry>.Instance.LogEvent("SHARING_CALLING", new Dictionary<string, string> { { "level_index", "" + level_index }, {"get_coins", ""+get_coins } });
        UnityEngine.Analytics.Analytics.CustomEvent("SHARING_CALLING", new Dictionary<string, object> { { "level_index", level_index}, {"get_coins", get_coins } });
    }

    // Achievements
    public static void AchievementsGet(string achievements_name, int level_index)
    {
        // No Google Analytics event is sent for an achievement; only Flurry and Unity Analytics
        // record it, with the achievement name folded into the event name, e.g.
        // ACHIEVEMENTS_name_GET.
        MonoSingleton<Flurry>.Instance.LogEvent("ACHIEVEMENTS_" + achievements_name + "_GET", new Dictionary<string, string>{{"level_index", ""+level_index}});
        UnityEngine.Analytics.Analytics.CustomEvent("ACHIEVEMENTS_" + achievements_name + "_GET", new Dictionary<string, object>{{"level_index", level_index}});
    }

    public static void AchievementsPopupShow()
    {
        // The popup's opening is logged under ACHIEVEMENTS / POPUP / SHOWN, the same category,
        // action and label pattern used by the other popups.
        GoogleAnalyticsV4.getInstance().LogEvent("ACHIEVEMENTS", "POPUP", "SHOWN");
        MonoSingleton<Flurry>.Instance.LogEvent("ACHIEVEMENTS_POPUP_SHOWN");
        UnityEngine.Analytics.Analytics.CustomEvent("ACHIEVEMENTS_POPUP_SHOWN", new Dictionary<string, object>());
    }

    // Daily bonus
    public static void DailyBonusPopupShown(int days_count)
    {
        // The day count goes into the Google Analytics action, e.g. day 5 gives POPUP_5, and a
        // DAILY_BONUS screen view follows the three events.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_BONUS", "POPUP_" + days_count, "SHOWN");
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_BONUS_POPUP_SHOWN", new Dictionary<string, string> { { "days_count", "" + days_count } });
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_BONUS_POPUP_SHOWN", new Dictionary<string, object> { { "days_count", days_count } });
        GoogleAnalyticsV4.getInstance().LogScreen("DAILY_BONUS");
    }

    public static void DailyBonusDoubleReward(int days_count)
    {
        // The doubled reward is logged apart from the normal reward in DailyBonusReward, each with
        // the day count.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_BONUS", "DOUBLE_REWARD_" + days_count);
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_BONUS_DOUBLE_REWARD", new Dictionary<string, string> { { "days_count", "" + days_count } });
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_BONUS_DOUBLE_REWARD", new Dictionary<string, object> { { "days_count", days_count } });
    }

    public static void DailyBonusReward(int days_count)
    {
        // The day count is appended with no separator, so day 3 gives the action BONUS_REWARD3,
        // while the other back ends get days_count as a parameter.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_BONUS", "BONUS_REWARD" + days_count);
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_BONUS_REWARD", new Dictionary<string, string> { { "days_count", "" + days_count } });
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_BONUS_REWARD", new Dictionary<string, object> { { "days_count", days_count } });
    }

    public static void DailyBonusReset(int old_days_count)
    {
        // The streak length before the reset is sent as the Google Analytics value; Flurry and
        // Unity Analytics report it under the same days_count key that the other bonus events use.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_BONUS", "BONUS", "RESET", old_days_count);
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_BONUS_RESET", new Dictionary<string, string> { { "days_count", "" + old_days_count } });
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_BONUS_RESET", new Dictionary<string, object> { { "days_count", old_days_count } });
    }

    // Daily quests
    public static void DailyQuestsPopupShown(int shown_count)
    {
        // The shown_count argument is sent as the Google Analytics value and, to the other two
        // back ends, under the key days_count.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_QUESTS", "POPUP", "SHOWN", shown_count);
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_QUESTS_POPUP_SHOWN", new Dictionary<string, string> { { "days_count", "" + shown_count } });
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_QUESTS_POPUP_SHOWN", new Dictionary<string, object> { { "days_count", shown_count } });
    }

    public static void DailyQuestsCompleted(string quest_name, int level_index)
    {
        // The quest name becomes the Google Analytics action and is folded into the Flurry and
        // Unity Analytics event names, so each quest is tracked as its own event; the level index
        // goes along as value or parameter.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_QUESTS", quest_name, "COMPLETED", level_index);
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_QUESTS_" + quest_name + "_COMPLETED", new Dictionary<string, string> { { "level_index", "" + level_index } });
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_QUESTS_" + quest_name + "_COMPLETED", new Dictionary<string, object> { { "level_index", level_index } });
    }

    public static void DailyQuestsAllCompleted()
    {
        // Marks the whole set of quests as complete, apart from the per-quest events sent by
        // DailyQuestsCompleted.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_QUESTS", "ALL", "COMPLETED");
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_QUESTS_ALL_COMPLETED");
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_QUESTS_ALL_COMPLETED", new Dictionary<string, object>());
    }

    public static void DailyQuestsGetNewQuests()
    {
        // Logs that a new set of quests was requested; it carries no count or names.
        GoogleAnalyticsV4.getInstance().LogEvent("DAILY_QUESTS", "GET_NEW_QUESTS");
        MonoSingleton<Flurry>.Instance.LogEvent("DAILY_QUESTS_GET_NEW_QUESTS");
        UnityEngine.Analytics.Analytics.CustomEvent("DAILY_QUESTS_GET_NEW_QUESTS", new Dictionary<string, object>());
    }

    // Settings
    public static void SettingsOpen()
    {
        // Opening settings is logged as a parameterless event, while each toggle below has an
        // event of its own.
        GoogleAnalyticsV4.getInstance().LogEvent("SETTINGS", "OPEN");
        MonoSingleton<Flurry>.Instance.LogEvent("SETTINGS_OPEN");
        UnityEngine.Analytics.Analytics.CustomEvent("SETTINGS_OPEN", new Dictionary<string, object>());
    }

    public static void SettingsMusicMute()
    {
        // Muting and unmuting are sent as separate event names rather than as one event with an
        // on/off parameter, so each direction is counted on its own.
        GoogleAnalyticsV4.getInstance().LogEvent("SETTINGS", "MUSIC_MUTE");
        MonoSingleton<Flurry>.Instance.LogEvent("SETTINGS_MUSIC_MUTE");
        UnityEngine.Analytics.Analytics.CustomEvent("SETTINGS_MUSIC_MUTE", new Dictionary<string, object>());
    }

    public static void SettingsMusicMuteOff()
    {
        GoogleAnalyticsV4.getInstance().LogEvent("SETTINGS", "MUSIC_MUTE_OFF");
        MonoSingleton<Flurry>.Instance.LogEvent("SETTINGS_MUSIC_MUTE_OFF");
        UnityEngine.Analytics.Analytics.CustomEvent("SETTINGS_MUSIC_MUTE_OFF", new Dictionary<string, object>());
    }

    public static void SettingsSfxMute()
    {
        // Sound effects use the same on/off event pairing as music, with SFX_MUTE and
        // SFX_MUTE_OFF.
        GoogleAnalyticsV4.getInstance().LogEvent("SETTINGS", "SFX_MUTE");
        MonoSingleton<Flurry>.Instance.LogEvent("SETTINGS_SFX_MUTE");
        UnityEngine.Analytics.Analytics.CustomEvent("SETTINGS_SFX_MUTE", new Dictionary<string, object>());
    }

    public static void SettingsSfxMuteOff()
    {
        GoogleAnalyticsV4.getInstance().LogEvent("SETTINGS", "SFX_MUTE_OFF");
        MonoSingleton<Flurry>.Instance.LogEvent("SETTINGS_SFX_MUTE_OFF");
        UnityEngine.Analytics.Analytics.CustomEvent("SETTINGS_SFX_MUTE_OFF", new Dictionary<string, object>());
    }

    public static void SettingsLocalizationPopupShown()
    {
        // Showing the language popup is logged apart from the actual change, which is recorded in
        // SettingsLocalizationChange.
        GoogleAnalyticsV4.getInstance().LogEvent("SETTINGS", "LOCALIZATION_POPUP", "SHOWN");
        MonoSingleton<Flurry>.Instance.LogEvent("SETTINGS_LOCALIZATION_POPUP_SHOWN");
        UnityEngine.Analytics.Analytics.CustomEvent("SETTINGS_LOCALIZATION_POPUP_SHOWN", new Dictionary<string, object>());
    }

    public static void SettingsLocalizationChange(string locale_name)
    {
        // The locale name is folded into the Google Analytics action, e.g. LOCALIZATION_CHANGE_fr
        // for "fr", but goes as a locale_name parameter under one fixed event name to Flurry and
        // Unity Analytics.
        GoogleAnalyticsV4.getInstance().LogEvent("SETTINGS", "LOCALIZATION_CHANGE_" + locale_name);
        MonoSingleton<Flurry>.Instance.LogEvent("SETTINGS_LOCALIZATION_CHANGE", new Dictionary<string, string> { { "locale_name", locale_name } });
        UnityEngine.Analytics.Analytics.CustomEvent("SETTINGS_LOCALIZATION_CHANGE", new Dictionary<string, object> { { "locale_name", locale_name } });
    }

    // Other
    public static void CreditsPopupShown()
    {
        // Credits and cross-promotion popups use the same parameterless CATEGORY / POPUP / SHOWN
        // pattern as the other popup events.
        GoogleAnalyticsV4.getInstance().LogEvent("CREDITS", "POPUP", "SHOWN");
        MonoSingleton<Flurry>.Instance.LogEvent("CREDITS_POPUP_SHOWN");
        UnityEngine.Analytics.Analytics.CustomEvent("CREDITS_POPUP_SHOWN", new Dictionary<string, object>());
    }

    public static void CrosspromoPopupShown()
    {
        GoogleAnalyticsV4.getInstance().LogEvent("CROSSPROMO", "POPUP", "SHOWN");
        MonoSingleton<Flurry>.Instance.LogEvent("CROSSPROMO_POPUP_SHOWN");
        UnityEngine.Analytics.Analytics.CustomEvent("CROSSPROMO_POPUP_SHOWN", new Dictionary<string, object>());
    }
}

#endregion
