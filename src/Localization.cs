using System;
using UnityEngine;

/// <summary>
/// Which language the player chose, and where its text comes from. Only the US localization ships
/// (Resources "Localizations/US"), so any other language falls back to it.
/// </summary>
public static class Localization
{
	/// <summary>
	/// PlayerPrefs key holding the chosen language's name, e.g. "US".
	/// </summary>
	public const string LanguageKey = "Language";

	/// <summary>
	/// The language last chosen when its localization ships; otherwise, or when none was chosen, US.
	/// </summary>
	public static LanguagesList GetCurrentLocale()
	{
		LanguagesList language;
		if (Enum.TryParse(PlayerPrefs.GetString(LanguageKey), out language) && LoadText(language) != null)
		{
			return language;
		}
		return LanguagesList.US;
	}

	/// <summary>
	/// Called by LocalizationText when the language changes: saves the new language as the chosen
	/// one, so CreateContent reads it back through GetCurrentLocale, and puts its XML into XMLText.
	/// </summary>
	public static void DownloadLocalization()
	{
		LanguagesList language = LocalizationText.GetLanguage();
		PlayerPrefs.SetString(LanguageKey, language.ToString());

		TextAsset text = LoadText(language) ?? LoadText(LanguagesList.US);
		LocalizationText.XMLText = text.text;
		LocalizationText.IsInit = true;
	}

	static TextAsset LoadText(LanguagesList language)
	{
		return Resources.Load("Localizations/" + language, typeof(TextAsset)) as TextAsset;
	}
}
