/*
 * On Awake, fills a list with one toggle per localization language. Each toggle is labelled with
 * that language's translation of the "native_language_name" term and joins a shared toggle group.
 * The toggle for the current language starts on, and switching any toggle on sets the current
 * language code.
 */
using I2.Loc;
using Fenralor.Utils.ToggleComponents;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static I2.Loc.ScriptLocalization;

namespace Game
{
    public class SettingsLanguageController : MonoBehaviour
    {
        const string NATIVE_LANGUAGE_TERM_KEY = "native_language_name";
        [SerializeField] GameObject languagePrefab;
        [SerializeField] RectTransform languageListRoot;
        [SerializeField] ToggleGroup toggleGroup;

        protected void Awake()
        {
            SetLanguages();
        }

        void SetLanguages()
        {
            foreach(var lang in LocalizationManager.GetAllLanguages(true))
            {
                // Looked up inside the loop, but the result depends only on the term, not on lang.
                LanguageSource source = LocalizationManager.GetSourceContaining("native_language_name");

                // An entry named Description is skipped, so it gets no toggle.
                if (lang == "Description")
                {
                    continue;
                }
                var prefab = Instantiate(languagePrefab, languageListRoot);
                var code = LocalizationManager.GetLanguageCode(lang);
                var text = prefab.GetComponent<Text>();
                // The label is the term's translation at this language's index, so each entry is
                // written in its own language.
                text.text = source.GetTermData("native_language_name").GetTranslation(source.GetLanguageIndex(lang));
                var toggle = prefab.GetComponent<Toggle>();
                toggle.group = toggleGroup;

                if (code == LocalizationManager.CurrentLanguageCode)
                {
                    // The optional audio toggle is muted while isOn is set, so marking the initial
                    // language plays no sound.
                    var audioToggle = prefab.GetComponent<AudioToggleComponent>();
                    if(audioToggle != null)
                    {
                        audioToggle.Mute();
                    }
                    toggle.isOn = true;
                    if (audioToggle != null)
                    {
                        audioToggle.Unmute();
                    }
                }

                // Added after the initial isOn, so marking the current language does not set it
                // again. Only a change to on acts, and each lambda captures its own code.
                toggle.onValueChanged.AddListener((x) =>
                {
                    if (x)
                    {
                        OnLanguageToggled(code);
                    }
                });
            }
        }

        void OnLanguageToggled(string code)
        {
            LocalizationManager.CurrentLanguageCode = code;
        }
    }
}
