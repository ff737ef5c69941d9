// Stand-in for I2 Localization's LanguageSource: the asset can't be had here; the languages and terms of one source, read from a data asset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
    public class LanguageData
    {
        public string Name;
        public string Code;
        public eLanguageDataFlags Flags;
    }

    /// <summary>One term and its text in each language of the source, in the source's language order.</summary>
    [Serializable]
    public class TermData
    {
        public string Term;
        public string[] Languages = new string[0];

        /// <summary>The text in the language at that index, or null where the language has none.</summary>
        public string GetTranslation(int idx)
        {
            if (idx < 0 || idx >= Languages.Length || string.IsNullOrEmpty(Languages[idx])) return null;
            return Languages[idx];
        }
    }

    /// <summary>The languages offered and the terms, as kept in src/Resources/LanguageSource.json.</summary>
    public class LanguageSource : ScriptableObject
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        public List<TermData> mTerms = new List<TermData>();

        public TermData GetTermData(string term)
        {
            return mTerms.Find(t => t.Term == term);
        }

        /// <summary>The index of the language with that name (or code), -1 when the source doesn't hold it.</summary>
        public int GetLanguageIndex(string language)
        {
            return mLanguages.FindIndex(l => l.Name == language || l.Code == language);
        }
    }
}
