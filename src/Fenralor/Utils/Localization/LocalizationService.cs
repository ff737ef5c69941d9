using System;
using I2.Loc;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Localization
{
    /// <summary>
    /// Tells localized content when the language's texts and images are ready: loaded once the
    /// language source is, and loaded again each time the current language changes.
    /// </summary>
    public class LocalizationService : IService
    {
        public event Action OnLocalizationLoaded;

        public LocalizationService()
        {
            LocalizationManager.LanguageChanged += () => OnLocalizationLoaded?.Invoke();
        }

        public bool LoadingFinished
        {
            get { return LocalizationManager.Sources.Count > 0; }
        }

        /// <summary>
        /// An image of a sheet in the current language, from Resources/Localization/SHEET/LANGUAGE/KEY.
        /// </summary>
        public class LocalizedImage
        {
            public Texture2D Value { get; private set; }

            public LocalizedImage(string sheet, string key)
            {
                Value = Resources.Load<Texture2D>(string.Format("Localization/{0}/{1}/{2}", sheet, LocalizationManager.CurrentLanguageCode, key));
            }
        }
    }
}
