/*
 * Loads every language's texts once from a JSON file beside the app and translates keys into the
 * current locale, which is kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

namespace UnityApp.Foundation
{
    /// <summary>
    /// The texts of each language, read from Resources/locale.json.
    /// </summary>
    public static class LocaleManager
    {
        const string LOCALE = "locale";

        public static string currentLocale;
        static Dictionary<string, Dictionary<string, string>> strings;

        public static void Initialize()
        {
            strings = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "locale.json")));
            // With nothing saved, the locale starts as en.
            currentLocale = PlayerPrefs.GetString(LOCALE, "en");
        }

        public static void SetLocale(string locale)
        {
            currentLocale = locale;
            PlayerPrefs.SetString(LOCALE, locale);
        }

        public static string Translate(string key)
        {
            // The current locale must be a top-level key of the file; a key missing inside it
            // comes back unchanged as its own text.
            return strings[currentLocale].TryGetValue(key, out var text) ? text : key;
        }

        public static void Translate(Text text, string key)
        {
            text.text = Translate(key);
        }
    }
}
