/*
 * Returns the text for a key in currentLanguage, then in English, then the key itself, and writes
 * the result into this object's Text if it has one. Each language file is parsed once and cached
 * in a static map that all instances share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Texts by key in the current language, read from Resources/Localization/&lt;language&gt;.txt,
/// one key=text line each. LocalizeText also writes the text to the Text on this object.
/// </summary>
public class Localize : MonoBehaviour
{
    public static string currentLanguage = "English";
    static readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();

    public string LocalizeText(string key)
    {
        string text;
        // Lookup order: current language, then English, then the bare key.
        if (!Texts(currentLanguage).TryGetValue(key, out text) && !Texts("English").TryGetValue(key, out text))
        {
            text = key;
        }
        if (GetComponent<Text>())
        {
            GetComponent<Text>().text = text;
        }
        return text;
    }

    static Dictionary<string, string> Texts(string language)
    {
        Dictionary<string, string> texts;
        if (languages.TryGetValue(language, out texts))
        {
            return texts;
        }
        texts = new Dictionary<string, string>();
        TextAsset file = Resources.Load<TextAsset>("Localization/" + language);
        if (file != null)
        {
            foreach (string line in file.text.Split('\n'))
            {
                // Only the first '=' splits a line, so "Play = Start=Now" gives the key Play and
                // the text "Start=Now". Lines with no '=' or starting with one are skipped, and a
                // repeated key keeps its last text.
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            }
        }
        // A missing file is cached as an empty table, so it is not searched for again.
        languages[language] = texts;
        return texts;
    }
}
