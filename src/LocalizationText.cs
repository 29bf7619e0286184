/*
 * Provides UI strings for the current locale from an XML table. On first use, the Content property
 * builds the table: it takes the locale from Localization, parses either a Resources text asset or
 * the XMLText string, and stores each TextKey under its lowercased name. GetText reads from this
 * table. Changing the language downloads localization data and then rebuilds the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class LocalizationText
{	
	public static IDictionary<string, string> _content = new Dictionary<string, string>();
	public static LanguagesList _language = LanguagesList.US;
	/// <summary>
	/// Parsed instead of the Resources asset once IsInit is true.
	/// </summary>
	public static string XMLText;
	public static bool IsInit = false;

	#region Language control

	private static LanguagesList Language
	{
		get{ return _language;}
		// Setting the same language does nothing. Note that CreateContent replaces _language with
		// Localization.GetCurrentLocale(), so the final value comes from that call.
		set
		{
			if (_language != value)
			{
				_language = value;

                Localization.DownloadLocalization();
                CreateContent();
            }
        }
	}

	#endregion Language control

	#region Get text from TextList

    /// <summary>
    /// A null key, a missing key or an empty stored value all return the fallback text. A found
    /// value comes back in upper case, e.g. "play" → "PLAY".
    /// </summary>
    public static string GetText(string key, string text)
    {
        string val = string.Empty;

        if (key != null)
        {
            Content.TryGetValue(key.ToLower(), out val);
        }

        if (String.IsNullOrEmpty(val))
        {
            return text;
        }
        else
        {
            return val.ToUpper();
        }
    }

	public static LanguagesList GetLanguage()
	{
		return Language;
	}

    public static void SetLanguage(LanguagesList language)
    {
     	Language = language;
    }

	#endregion Get text from TextList

	#region XML parsing

	private static IDictionary<string, string> Content
	{
		get
		{
			if (_content == null || _content.Count == 0)
			{
				CreateContent();
			}

			return _content;
		}
	}

	private static IDictionary<string,string> GetContent()
	{
		if (_content == null || _content.Count == 0)
		{
			CreateContent();
		}
		return _content;
    }

    private static void AddContent(XmlNode xNode)
	{
        // Duplicate names that differ only in case map to the same lowercase key, and
        // Dictionary.Add throws ArgumentException on the second one.
        _content.Clear();

        foreach (XmlNode x in xNode.ChildNodes)
        {
            if (x.LocalName == "TextKey")
            {
                string key = x.Attributes.GetNamedItem("name").Value;
                // Stores the inner text of the first child of each TextKey element as its value.
                string value = x.ChildNodes.Item(0).InnerText;

                _content.Add(key.ToLower(), value);
            }
        }
	}

	public static void RecreateContent()
	{
		if (_content != null || _content.Count == 0)
		{
            _content.Clear();
			CreateContent();
		}
	}

	public static void CreateContent()
	{
        _language = Localization.GetCurrentLocale();

		XmlDocument doc = new XmlDocument();

        XmlTextReader textReader;

        if (!IsInit)
        {
            // Loads the asset named after the locale, e.g. "Localizations/US".
            TextAsset t = (TextAsset)Resources.Load("Localizations/" + _language, typeof(TextAsset));

            Debug.Log("Localization", "Loading localization from file: Localizations/" + _language);
            textReader = new XmlTextReader(new StringReader(t.text));
        }
        else
        {
			textReader = new XmlTextReader(new StringReader(XMLText));
		}

        // With no resolver, external DTDs and entities referenced by the XML are not fetched.
        textReader.XmlResolver = null;

		doc.Load(textReader);

		if (doc == null)
		{
            Debug.Log("Localization", "Couldnt Load Xml");
			return;
		}

		if (_content != null)
		{
			_content.Clear();
		}

        // Takes the document's second top-level node, which follows the XML declaration, and then
        // that node's first child as the container of the TextKey entries.
        XmlNode node = doc.ChildNodes.Item(1).ChildNodes.Item(0);

		AddContent(node);
	}

	#endregion XML parsing
}
