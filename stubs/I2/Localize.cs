// Stand-in for I2 Localization's Localize component: the asset can't be had here; shows its term's text in the current language on the Text beside it, parameters filled.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        static readonly Regex Parameter = new Regex(@"\{\[([^\]]+)\]\}");

        [SerializeField] private string mTerm;

        public string Term => mTerm;

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        private void OnEnable()
        {
            LocalizationManager.LanguageChanged += OnLocalize;
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.LanguageChanged -= OnLocalize;
        }

        /// <summary>
        /// Writes the term's text to the Text on this GameObject: {[NAME]} parameters from the
        /// LocalizationParamsManager beside it, else from the global managers; a missing term leaves the text.
        /// </summary>
        public void OnLocalize()
        {
            Text target = GetComponent<Text>();
            if (target == null || string.IsNullOrEmpty(mTerm)) return;
            string text = LocalizationManager.GetTermTranslation(mTerm, false);
            if (text == null)
            {
                Debug.LogWarning($"Localize: no text for term '{mTerm}' in '{LocalizationManager.CurrentLanguageCode}'");
                return;
            }
            var local = GetComponent<LocalizationParamsManager>();
            text = Parameter.Replace(text, m => ParameterValue(local, m.Groups[1].Value) ?? m.Value);
            target.text = LocalizationManager.IsRight2Left ? LocalizationManager.ApplyRTLfix(text, 0, false) : text;
        }

        static string ParameterValue(ILocalizationParamsManager local, string name)
        {
            string value = local?.GetParameterValue(name);
            for (int i = 0; value == null && i < LocalizationManager.ParamManagers.Count; i++)
                value = LocalizationManager.ParamManagers[i].GetParameterValue(name);
            return value;
        }
    }
}
