/*
 * Drives a three-tab settings page: each tab toggle fires an animator trigger when it turns on,
 * and Escape or a mapped controller button dispatches a BackEvent. InjectDependencies must run
 * before the first Update, which reads the controller mapping service every frame. It sets the
 * input module's ExecuteHierarchy flag, and OnBack clears it before the event is sent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.ToggleComponents;

namespace Game {
  public class SettingsController : MonoBehaviour {
    private enum SettingsTab {
      GENERAL, GRAPHICS, CREDITS
    }

    [SerializeField] private Animator settingsPageAnimator;

    [SerializeField] private InteractiveToggleComponent generalToggle;
    [SerializeField] private InteractiveToggleComponent graphicsToggle;
    [SerializeField] private AudioToggleComponent generalToggleAudio;
    [SerializeField] private InteractiveToggleComponent creditsToggle;

    private IEventDispatcher communicationChannel;
    private SettingsTab currentTab;
    private UnityEventSystemService eventSystemService;
    private ControllerInputMappingService controllerMappingService;
    private ControllerInputMappingService.ControllerMapping currentMapping;

    /// <summary>
    /// The trigger hashes are computed once per instance instead of on every tab change.
    /// </summary>
    private int generalHash = Animator.StringToHash("general");
    private int creditsHash = Animator.StringToHash("credits");
    private int graphicsHash = Animator.StringToHash("graphics");

    protected void Awake() {
      generalToggle.Component.onValueChanged.AddListener(OnGeneralToggled);
      creditsToggle.Component.onValueChanged.AddListener(OnCreditsToggled);
      graphicsToggle.Component.onValueChanged.AddListener(OnGraphicsToggled);

      // The general toggle is switched on with its audio muted, so this start-up selection plays
      // no sound. Since currentTab starts at GENERAL, the first enum member, it also fires no
      // animator trigger.
      generalToggleAudio.Mute();
      generalToggle.Component.isOn = true;
      generalToggleAudio.Unmute();
    }

    protected void Update() {
      OnBackButtonUpdate();

      // When nothing is selected, the general toggle is asked to refocus its default, so
      // navigation has a starting point again.
      if (EventSystem.current.currentSelectedGameObject == null && generalToggle != null) {
        generalToggle.RefocusOnDefault();
      }
    }

    public void InjectDependencies(IEventDispatcher communicationChannel,
                                   UnityEventSystemService eventSystemService,
                                   ControllerInputMappingService controllerMappingService) {
      this.communicationChannel = communicationChannel;
      this.eventSystemService = eventSystemService;
      this.controllerMappingService = controllerMappingService;

      eventSystemService.GetInputModule<ExtendedStandaloneInputModule>().ExecuteHierarchy = true;

      generalToggle.RefocusOnDefault();
    }

    private void OnGeneralToggled(bool value) {
      // Only a switch on to a different tab acts. Turning a toggle off, or on again for the
      // current tab, leaves the animator and currentTab unchanged.
      if (currentTab != SettingsTab.GENERAL) {
        if (value) {
          settingsPageAnimator.SetTrigger(generalHash);
          currentTab = SettingsTab.GENERAL;
        }
      }
    }

    private void OnCreditsToggled(bool value) {
      if (currentTab != SettingsTab.CREDITS) {
        if (value) {
          settingsPageAnimator.SetTrigger(creditsHash);
          currentTab = SettingsTab.CREDITS;
        }
      }
    }

    private void OnGraphicsToggled(bool value) {
      if (currentTab != SettingsTab.GRAPHICS) {
        if (value) {
          settingsPageAnimator.SetTrigger(graphicsHash);
          currentTab = SettingsTab.GRAPHICS;
        }
      }
    }

    private void OnBackButtonUpdate() {
      // The mapping is fetched every frame, so a changed controller mapping takes effect at once.
      currentMapping = controllerMappingService.GetCurrentMapping();


      if (Input.GetKeyDown(KeyCode.Escape) ||
          Input.GetButtonDown(currentMapping.Button1)) {
        OnBack();
      }
    }

    private void OnBack() {
      eventSystemService.GetInputModule<ExtendedStandaloneInputModule>().ExecuteHierarchy = false;
      communicationChannel.Invoke(new BackEvent());
    }
  }
}
