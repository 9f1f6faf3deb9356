/*
 * Localized text by key. The texts come from the LocalizedStrings asset in Resources, which holds
 * English only, so every language reads the English text. A key the asset lacks comes back as the
 * key itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    public class LocalizedStrings : ScriptableObject
    {
        [Serializable]
        public class LocalizedString
        {
            public string Key;
            public string Text;
        }

        public List<LocalizedString> Strings;
    }

    public static class Localizator
    {
        private static Dictionary<string, string> texts;

        private static Dictionary<string, string> Texts
        {
            get
            {
                return texts ?? Init();
            }
        }

        private static Dictionary<string, string> Init()
        {
            texts = new Dictionary<string, string>();
            foreach (LocalizedStrings.LocalizedString item in Resources.Load<LocalizedStrings>("LocalizedStrings").Strings)
            {
                texts[item.Key] = item.Text;
            }
            return texts;
        }

        public static string Translate(string key)
        {
            return Translate(key, SystemLanguage.Unknown);
        }

        public static string Translate(string key, SystemLanguage language)
        {
            string text;
            return Texts.TryGetValue(key, out text) ? text : key;
        }
    }

    public static class LocalizatorExtensions
    {
        public static string Translate(this string key)
        {
            return Localizator.Translate(key);
        }
    }
}
