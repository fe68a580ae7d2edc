/*
 * Reads one language's key=value lines from a text resource into a shared table for GetText; each
 * load replaces the whole table.
 */
using System.Collections.Generic;
using UnityEngine;

public enum Language { English, Russian }

/// <summary>
/// The texts of the current language, read from Resources/Languages/&lt;Language&gt;.txt, one
/// "key=value" a line.
/// </summary>
public static class LanguageManager
{
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public static void LoadLanguageFile(Language language)
    {
        var file = (TextAsset)Resources.Load("Languages/" + language, typeof(TextAsset));
        texts.Clear();
        foreach (var line in file.text.Split('\n'))
        {
            // A line without '=', or one that starts with it, is skipped; a later duplicate key
            // wins.
            int eq = line.IndexOf('=');
            if (eq > 0)
                texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }

    public static string GetText(string key)
    {
        return texts[key];
    }
}
