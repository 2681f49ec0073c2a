using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// Holds every text of the game in each language, loaded at Awake from one tab-separated file
    /// in StreamingAssets: a header "key, then one column per language", and one row per key.
    /// The first language column is the default (English), used while OptionsService.LocalizationId
    /// is "" (not chosen) and for any cell a language leaves empty.
    /// </summary>
    public class LocalizationManager : MonoSingleton<LocalizationManager>
    {
        public const string LOCALIZATION_FILENAME = "Localization.tsv";

        /// <summary>
        /// Texts that name a missing key start with this, so checks such as EncounterDatabaseTest
        /// can find them.
        /// </summary>
        private const string MISSING_KEY_PREFIX = "[ERROR KEY";

        /// <summary>
        /// Rows of the file that tell how numbers and amounts are written in each language.
        /// </summary>
        private const string NUMBER_GROUP_SEPARATOR_KEY = "numberGroupSeparator";
        private const string CURRENCY_FORMAT_KEY = "currencyFormat";

        private List<string> languages = new List<string>();
        private Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
        private int currentLanguage;

        protected override void Awake()
        {
            base.Awake();
            if (Instance != this)
            {
                return;
            }
            LoadLocalizations();
            currentLanguage = Mathf.Max(0, languages.IndexOf(OptionsService.LocalizationId));
        }

        private void LoadLocalizations()
        {
            string[] lines = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, LOCALIZATION_FILENAME), Encoding.UTF8);
            string[] header = lines[0].Split('\t');
            for (int i = 1; i < header.Length; i++)
            {
                languages.Add(header[i]);
            }
            for (int l = 1; l < lines.Length; l++)
            {
                if (lines[l].Length == 0)
                {
                    continue;
                }
                string[] cells = lines[l].Split('\t');
                string[] values = new string[languages.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    // A written "\n" stands for a line break inside a text.
                    values[i] = i + 1 < cells.Length ? cells[i + 1].Replace("\\n", "\n") : "";
                }
                texts[cells[0]] = values;
            }
        }

        public string GetTextByKey(string key)
        {
            string[] values;
            if (key == null || !texts.TryGetValue(key, out values))
            {
                return MISSING_KEY_PREFIX + ": " + key + "]";
            }
            return string.IsNullOrEmpty(values[currentLanguage]) ? values[0] : values[currentLanguage];
        }

        /// <summary>
        /// The number with its digits grouped as the current language writes them, e.g. 1,234,567
        /// in English and 1.234.567 in Spanish.
        /// </summary>
        public string GetLocalizedStringForNumber(long number)
        {
            string digits = number < 0 ? (-number).ToString() : number.ToString();
            string separator = GetTextByKey(NUMBER_GROUP_SEPARATOR_KEY);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                if (i > 0 && (digits.Length - i) % 3 == 0)
                {
                    sb.Append(separator);
                }
                sb.Append(digits[i]);
            }
            return (number < 0 ? "-" : "") + sb.ToString();
        }

        /// <summary>
        /// The amount with the currency of the options, placed as the current language writes it
        /// (e.g. $1,500 in English, 1.500 $ in Spanish). A negative amount starts with its sign.
        /// </summary>
        public string GetLocalizedStringForCurrency(long amount)
        {
            string text = GetTextByKey(CURRENCY_FORMAT_KEY)
                .ReplacePlaceholders("currency", TextService.GetCurrencyCharacter())
                .ReplacePlaceholders("value", GetLocalizedStringForNumber(amount < 0 ? -amount : amount));
            return (amount < 0 ? "-" : "") + text;
        }

        public void SetNextLocalization()
        {
            SetLocalization((currentLanguage + 1) % languages.Count);
        }

        public void SetPrevLocalization()
        {
            SetLocalization((currentLanguage - 1 + languages.Count) % languages.Count);
        }

        private void SetLocalization(int language)
        {
            currentLanguage = language;
            OptionsService.LocalizationId = languages[language];
        }
    }
}
