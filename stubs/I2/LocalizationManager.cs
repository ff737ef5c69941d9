// Stand-in for I2 Localization's LocalizationManager: the asset can't be had here; terms looked up in the language sources, the current language kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string LanguagePref = "I2 Language";
        static readonly string[] RightToLeftCodes = { "ar", "he", "fa", "ur" };
        static List<LanguageSource> sources;
        static string currentLanguageCode;

        /// <summary>Managers asked, in order, for the value of a {[NAME]} parameter that no local manager gives.</summary>
        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();

        /// <summary>Raised when the current language changes, so that shown texts refresh.</summary>
        public static event Action LanguageChanged;

        public static List<LanguageSource> Sources
        {
            get
            {
                if (sources == null)
                {
                    sources = new List<LanguageSource>();
                    LanguageSource source = Resources.Load<LanguageSource>("LanguageSource");
                    if (source != null) sources.Add(source);
                }
                return sources;
            }
        }

        /// <summary>The language shown: the one chosen last (kept across runs), else the first the sources offer.</summary>
        public static string CurrentLanguageCode
        {
            get
            {
                if (currentLanguageCode == null)
                {
                    string saved = PlayerPrefs.GetString(LanguagePref, "");
                    currentLanguageCode = Languages().Any(l => l.Code == saved) ? saved : Languages().FirstOrDefault()?.Code ?? "";
                }
                return currentLanguageCode;
            }
            set
            {
                if (!Languages().Any(l => l.Code == value) || value == CurrentLanguageCode) return;
                currentLanguageCode = value;
                PlayerPrefs.SetString(LanguagePref, value);
                LanguageChanged?.Invoke();
            }
        }

        public static bool IsRight2Left => IsRTL(CurrentLanguageCode);

        static bool IsRTL(string code)
        {
            return code != null && RightToLeftCodes.Contains(code.Split('-')[0]);
        }

        /// <summary>The names of the languages the sources offer, without the disabled ones when asked.</summary>
        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            return Languages().Where(l => !SkipDisabled || (l.Flags & eLanguageDataFlags.DISABLED) == 0).Select(l => l.Name).Distinct().ToList();
        }

        public static string GetLanguageCode(string language)
        {
            return Languages().FirstOrDefault(l => l.Name == language)?.Code;
        }

        public static LanguageSource GetSourceContaining(string term)
        {
            return Sources.FirstOrDefault(s => s.GetTermData(term) != null);
        }

        /// <summary>The term's text in the current language, null for a term no source holds or one with no text in it.</summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreNumbers = false)
        {
            foreach (LanguageSource source in Sources)
            {
                string text = source.GetTermData(Term)?.GetTranslation(source.GetLanguageIndex(CurrentLanguageCode));
                if (text == null) continue;
                return FixForRTL && IsRight2Left ? ApplyRTLfix(text, maxLineLengthForRTL, ignoreNumbers) : text;
            }
            return null;
        }

        /// <summary>
        /// Puts right-to-left text in the order a left-to-right text renderer shows it: lines broken at
        /// maxLineLength (when above 0), then each line that holds right-to-left letters read from its end,
        /// runs of left-to-right letters and of digits (unless ignoreNumbers) kept in reading order, brackets
        /// mirrored. A line with no right-to-left letter (a URL) stays as it is.
        /// </summary>
        public static string ApplyRTLfix(string text, int maxLineLength, bool ignoreNumbers)
        {
            var lines = new List<string>();
            foreach (string line in text.Split('\n'))
            {
                string rest = line;
                while (maxLineLength > 0 && rest.Length > maxLineLength)
                {
                    int cut = rest.LastIndexOf(' ', maxLineLength);
                    if (cut <= 0) cut = maxLineLength;
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart(' ');
                }
                lines.Add(rest);
            }
            return string.Join("\n", lines.Select(l => l.Any(IsRTLLetter) ? Reverse(l, ignoreNumbers) : l));
        }

        static bool IsRTLLetter(char c) => c >= '\u0590' && c <= '\u08FF' || c >= '\uFB1D' && c <= '\uFEFC';

        static string Reverse(string line, bool ignoreNumbers)
        {
            Func<char, bool> keptInOrder = c => char.IsLetterOrDigit(c) && !IsRTLLetter(c) && !(ignoreNumbers && char.IsDigit(c));
            var result = new StringBuilder();
            for (int i = line.Length - 1; i >= 0; i--)
            {
                int start = i;
                // A left-to-right run, with the single spaces and signs inside it ("CAM 04", "12:30").
                if (keptInOrder(line[i]))
                    while (start > 0 && (keptInOrder(line[start - 1]) || !IsRTLLetter(line[start - 1]) && start > 1 && keptInOrder(line[start - 2])))
                        start--;
                int mirror = start == i ? "()[]{}<>".IndexOf(line[i]) : -1;
                if (mirror >= 0) result.Append(")(][}{><"[mirror]);
                else result.Append(line, start, i - start + 1);
                i = start;
            }
            return result.ToString();
        }

        static IEnumerable<LanguageData> Languages() => Sources.SelectMany(s => s.mLanguages);
    }
}
