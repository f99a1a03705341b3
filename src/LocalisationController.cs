/*
 * Holds the game's text table in static state and returns entries in the device language. Setup
 * stores the list and turns Application.systemLanguage into a short language key. Every lookup
 * then scans the list for a matching Key, takes that entry's text for the current key through
 * GetLanguageStringForKey, and may fill placeholders with String.Format. Setup must run before any
 * lookup, because the lookups read localisationData directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalisationController: MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged, and nothing here
    /// reads it.
    /// </summary>
    private static LocalisationController instance;
    /// <summary>
    /// Public and static, so code outside Setup can replace it; it is the only list every lookup
    /// scans.
    /// </summary>
    public static List<LocalisationData> localisationData;
    private static SystemLanguage language;
    /// <summary>
    /// Defaults to "En"; Setup changes it only for languages whose case assigns a key, so every
    /// other language keeps the current value.
    /// </summary>
    private static string languageKey = "En";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public static void Setup(List<LocalisationData> data)
    {
        localisationData = data;

        // LANGUAGE
        language = Application.systemLanguage;
        // Only English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish,
        // Turkish and the Chinese variants assign a key, with plain Chinese mapped to simplified;
        // every other case, and default, breaks without change.
        switch (language)
        {
            case SystemLanguage.Afrikaans:
                break;
            case SystemLanguage.Arabic:
                break;
            case SystemLanguage.Basque:
                break;
            case SystemLanguage.Belarusian:
                break;
            case SystemLanguage.Bulgarian:
                break;
            case SystemLanguage.Catalan:
                break;
            case SystemLanguage.Chinese:
                languageKey = "zh-Hans";
                break;
            case SystemLanguage.Czech:
                break;
            case SystemLanguage.Danish:
                break;
            case SystemLanguage.Dutch:
                break;
            case SystemLanguage.English:
                languageKey = "En";
                break;
            case SystemLanguage.Estonian:
                break;
            case SystemLanguage.Faroese:
                break;
            case SystemLanguage.Finnish:
                break;
            case SystemLanguage.French:
                languageKey = "Fr";
                break;
            case SystemLanguage.German:
                languageKey = "Ge";
                break;
            case SystemLanguage.Greek:
                break;
            case SystemLanguage.Hebrew:
                break;
            case SystemLanguage.Hungarian:
                break;
            case SystemLanguage.Icelandic:
                break;
            case SystemLanguage.Indonesian:
                break;
            case SystemLanguage.Italian:
                languageKey = "It";
                break;
            case SystemLanguage.Japanese:
                languageKey = "Ja";
                break;
            case SystemLanguage.Korean:
                languageKey = "Ko";
                break;
            case SystemLanguage.Latvian:
                break;
            case SystemLanguage.Lithuanian:
                break;
            case SystemLanguage.Norwegian:
                break;
            case SystemLanguage.Polish:
                break;
            case SystemLanguage.Portuguese:
                languageKey = "Pt";
                break;
            case SystemLanguage.Romanian:
                break;
            case SystemLanguage.Russian:
                languageKey = "Ru";
                break;
            case SystemLanguage.SerboCroatian:
                break;
            case SystemLanguage.Slovak:
                break;
            case SystemLanguage.Slovenian:
                break;
            case SystemLanguage.Spanish:
                languageKey = "Sp";
                break;
            case SystemLanguage.Swedish:
                break;
            case SystemLanguage.Thai:
                break;
            case SystemLanguage.Turkish:
                languageKey = "Tr";
                break;
            case SystemLanguage.Ukrainian:
                break;
            case SystemLanguage.Vietnamese:
                break;
            case SystemLanguage.Unknown:
                break;
            case SystemLanguage.ChineseSimplified:
                languageKey = "zh-Hans";
                break;
            case SystemLanguage.ChineseTraditional:
                languageKey = "zh-Hant";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Linear scan, so the first entry with a matching Key wins if keys repeat; an unmatched key
    /// returns the literal "Key not found!" instead of null.
    /// </summary>
    public static string GetString(string keyToFind)
    {
        for (int i = 0; i < localisationData.Count; i++)
        {
            if (localisationData[i].Key == keyToFind)
            {
                return GetLanguageStringForKey(localisationData[i]);
            }
        }
        return "Key not found!";
    }

    /// <summary>
    /// The template's {0} receives the number: with the template "Earned {0}" and 2.5 the result is
    /// "Earned 2.5" in the current culture's number format. A template needing more arguments than
    /// are supplied makes String.Format throw a FormatException.
    /// </summary>
    public static string GetFormattedString(string keyToFind, double toInsert)
    {
        for (int i = 0; i < localisationData.Count; i++)
        {
            if (localisationData[i].Key == keyToFind)
            {
                return String.Format(GetLanguageStringForKey(localisationData[i]), toInsert);
            }
        }
        return "Key not found!";
    }

    public static string GetFormattedString(string keyToFind, string toInsert)
    {
        for (int i = 0; i < localisationData.Count; i++)
        {
            if (localisationData[i].Key == keyToFind)
            {
                return String.Format(GetLanguageStringForKey(localisationData[i]), toInsert);
            }
        }
        return "Key not found!";
    }

    /// <summary>
    /// Fills {0} and {1} in order from the two strings.
    /// </summary>
    public static string GetFormattedString(string keyToFind, string toInsert, string toInsert2)
    {
        for (int i = 0; i < localisationData.Count; i++)
        {
            if (localisationData[i].Key == keyToFind)
            {
                return String.Format(GetLanguageStringForKey(localisationData[i]), toInsert, toInsert2);
            }
        }
        return "Key not found!";
    }

    /// <summary>
    /// Same lookup, but the number is first turned into text by DoubleFormatter.Format, and that
    /// text fills {0}.
    /// </summary>
    public static string GetFormattedStringSpecialDouble(string keyToFind, double toInsert)
    {
        for (int i = 0; i < localisationData.Count; i++)
        {
            if (localisationData[i].Key == keyToFind)
            {
                return String.Format(GetLanguageStringForKey(localisationData[i]), DoubleFormatter.Format(toInsert));
            }
        }
        return "Key not found!";
    }

    /// <summary>
    /// The switch labels must match the keys Setup assigns; "Ge" reads the Ger field. A key with no
    /// case falls back to the English text.
    /// </summary>
    public static string GetLanguageStringForKey(LocalisationData data)
    {
        switch (languageKey)
        {
            case "En":
                return data.En;
            case "Fr":
                return data.Fr;
            case "It":
                return data.It;
            case "Ge":
                return data.Ger;
            case "Sp":
                return data.Sp;
            case "Pt":
                return data.Pt;
            case "Ru":
                return data.Ru;
            case "Tr":
                return data.Tr;
            case "Ja":
                return data.Ja;
            case "Ko":
                return data.Ko;
            case "zh-Hans":
                return data.zhHans;
            case "zh-Hant":
                return data.zhHant;
        }
        return data.En;
    }
}
