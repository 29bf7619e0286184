using UnityEngine;

/// <summary>
/// Interface settings: the language.
/// </summary>
public static class Settings
{
	/// <summary>
	/// Sets and saves the language, then re-texts every text mesh that carries a key, with the
	/// upper-cased key as the fallback, as Credits builds them.
	/// </summary>
	public static void SetLocale(LanguagesList locale)
	{
		LocalizationText.SetLanguage(locale);

		foreach (Object found in Object.FindObjectsOfType(typeof(tk2dTextMesh)))
		{
			tk2dTextMesh textMesh = (tk2dTextMesh)found;
			if (!string.IsNullOrEmpty(textMesh.key))
			{
				textMesh.text = LocalizationText.GetText(textMesh.key, textMesh.key.ToUpper());
			}
		}
	}
}
