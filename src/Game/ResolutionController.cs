/*
 * Builds the display settings panel: Awake gets the resolution service from the global locator,
 * sets the two full-screen toggles from the service's current mode, and fills the dropdown with
 * each supported resolution as "width x height". Toggle and dropdown changes go straight back to
 * the service. The controller keeps no mode or resolution of its own, so the service must be
 * registered before Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;
using Fenralor.Utils.Services;

namespace Game
{
    public class ResolutionController : MonoBehaviour
    {
        [SerializeField] Dropdown dropdown;
        [SerializeField] Toggle fullScreenOff;
        [SerializeField] Toggle fullScreenOn;

        ResolutionService resolutionService;
        System.Collections.Generic.List<string> resolutionStrings;

        protected void Awake()
        {
            // Resolved first because SetupToggles and PopulateDropdown both read the service.
            resolutionService = GlobalServiceLocator.Instance.Get<ResolutionService>();

            SetupToggles();

            PopulateDropdown();
        }

        void SetupToggles()
        {
            fullScreenOn.isOn = resolutionService.FullScreen;

            fullScreenOff.isOn = !resolutionService.FullScreen;

            // Only a change to on calls SetFullScreen; a change to off is ignored, so the mode
            // follows whichever toggle was switched on.
            fullScreenOn.onValueChanged.AddListener((b) =>
            {
                if (b)
                {
                    resolutionService.SetFullScreen(true);
                }
            });

            fullScreenOff.onValueChanged.AddListener((b) =>
            {
                if (b)
                {
                    resolutionService.SetFullScreen(false);
                }
            });
        }

        void PopulateDropdown()
        {
            resolutionStrings = new System.Collections.Generic.List<string>();

            Resolution[] supportedResolutions = resolutionService.SupportedResolutions;

            // Stays 0 when the current resolution matches no entry, so the dropdown then shows the
            // first option.
            int currentResolutionIndex = 0;

            for (int i = 0; i < supportedResolutions.Length; i++)
            {
                resolutionStrings.Add(supportedResolutions[i].width + " x " + supportedResolutions[i].height);

                // If several entries match, the last matching index is kept.
                if (resolutionService.CurrentResolution.Equals(supportedResolutions[i]))
                {
                    currentResolutionIndex = i;
                }
            }

            dropdown.AddOptions(resolutionStrings);

            // Set before the listener is added, so showing the initial selection does not reapply
            // the resolution.
            dropdown.value = currentResolutionIndex;

            dropdown.onValueChanged.AddListener((val) =>
            {
                // Dropdown indices line up with SupportedResolutions because the options were
                // added in that order; the array is read again when the selection changes.
                OnValueChanged(resolutionService.SupportedResolutions[val]);
            });
        }

        void OnValueChanged(Resolution resolution)
        {
            resolutionService.ApplyResolution(resolution);
        }
    }
}
