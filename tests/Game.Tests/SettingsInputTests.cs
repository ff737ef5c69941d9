/*
 * Integration tests that drive the engine frame by frame through settings, input and UI
 * components, checking what each component shows or reports. The constructor and Dispose both call
 * Restart, which wipes in-memory engine state but keeps the same storage folder, so a test can
 * simulate a second run of the program. OpenSettings records every global event into the shared
 * events list, then walks the app flow into the settings screen. Find, Click and IsOn act on scene
 * objects by name, and each click steps the loop once. Screen, quality, input and the service
 * locator are static state that every test shares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fenralor.Utils;
using Fenralor.Utils.ButtonComponents;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.InputHandling;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using Fenralor.Utils.UIElements;
using Fenralor.Utils.UIElements.VisualStateTargets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, which matters here because Screen,
    /// QualitySettings, Input and the global service locator are static and shared by every test.
    /// </summary>
    [Collection("Engine")]
    public class SettingsInputTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own storage folder,
        /// and Restart keeps reusing that one folder within the test.
        /// </summary>
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "SettingsInputTests-" + Guid.NewGuid());
        /// <summary>
        /// Filled only by the subscription in OpenSettings: state entries are stored as "entered "
        /// plus the state name, and any other event as its type name.
        /// </summary>
        private readonly List<string> events = new List<string>();

        public SettingsInputTests()
        {
            Restart();
        }

        public void Dispose()
        {
            // Clears the engine first so nothing from this test carries into the next one in the
            // collection, then deletes the folder and everything saved to it.
            Restart();
            Application.persistentDataPath = null;
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        /// <summary>
        /// As a new run of the program on the same display: nothing in memory, the same storage folder.
        /// </summary>
        private void Restart()
        {
            Engine.Clean();
            Application.persistentDataPath = dataPath;
            // These are the display and quality defaults the tests assume: the first test expects
            // the full-screen and high-quality toggles to start on, and the resolution test
            // expects 1920 x 1080.
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(2, true);
            // Resets the private static language code to null so the previous run's language is
            // not kept in memory; only what was saved in the folder can bring it back.
            typeof(I2.Loc.LocalizationManager).GetField("currentLanguageCode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // Emptied so that after a restart, the assertions only see events from the new run.
            events.Clear();
        }

        private static T Get<T>() where T : IService
        {
            return GlobalServiceLocator.Instance.Get<T>();
        }

        /// <summary>
        /// The app flow, from its first screen into the settings screen.
        /// </summary>
        private FlowLayerStack OpenSettings()
        {
            // Subscribes before the flow starts so that entering the first state is also recorded.
            Get<GlobalEvents>().SubscribeToAnyEvent(e => events.Add(e is OnStateEnteredEvent entered ? "entered " + entered.State.Name : e.GetType().Name));
            FlowLayerStack stack = Engine.AppFlow();
            // One step lets the first screen come up, so the event at the next line reaches
            // whichever layer is then on top.
            EngineLoop.Step();
            Channel(stack).Invoke(new GoToSettingsEvent());
            EngineLoop.Step(2);
            return stack;
        }

        private static IEventDispatcher Channel(FlowLayerStack stack)
        {
            // The cast throws InvalidCastException if the top layer is not a LayerActivator.
            return Engine.Channel((LayerActivator) stack.Activator.TopLayer);
        }

        private static GameObject Find(string name)
        {
            return EngineLoop.Find(name);
        }

        private static void Click(string name)
        {
            // Sends the click straight to the object's handlers without any raycast, so position
            // and overlap play no part; the step lets the reactions run.
            ExecuteEvents.Execute(Find(name), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            EngineLoop.Step();
        }

        private static bool IsOn(string name)
        {
            return Find(name).GetComponent<Toggle>().isOn;
        }

        [Fact]
        public void SettingsScreenChoicesAreAppliedSavedAndShownAgainOnTheNextRun()
        {
            OpenSettings();
            Assert.Contains("entered Settings", events);
            // Opening the screen and loading the current audio setting must not, by itself, fire a
            // UIAudioEvent.
            Assert.DoesNotContain("UIAudioEvent", events);
            Assert.True(IsOn("GeneralTab") && IsOn("AudioOnToggle") && IsOn("SwipeInputToggle") && IsOn("HighQualityToggle") && IsOn("FullScreenOnToggle"));

            Click("GraphicsTab");
            Assert.Equal("graphics", Find("Settings(Clone)").GetComponent<Animator>().CurrentStateName);
            Click("AudioOffToggle");
            Click("MouseInputToggle");
            Click("LowQualityToggle");
            EngineLoop.Step();
            // The resolution list opens scrolled to the chosen resolution, the last one.
            Click("ResolutionDropdown");
            // ScrollRect uses 0 for the bottom of its range.
            Assert.Equal(0f, Find("Dropdown List").GetComponent<ScrollRect>().verticalNormalizedPosition);
            // Unity's Dropdown names list items "Item <index>: <text>", so this picks index 0,
            // which is read back as the dropdown value after the restart.
            Click("Item 0: 1280 x 720");
            Click("FullScreenOffToggle");
            // The language entry is found by its visible text rather than by a name, and the click
            // goes to the GameObject that holds that Text.
            ExecuteEvents.Execute(Array.Find(Find("LanguageList").GetComponentsInChildren<Text>(), t => t.text == "العربية").gameObject,
                new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            // Choosing the language relabels the open screen at once, with the expected text
            // passed through the same RTL fix the localization library applies.
            Assert.Equal(I2.Loc.LocalizationManager.ApplyRTLfix("إيقاف", 0, false), Find("AudioOffToggle").GetComponent<Text>().text);

            Assert.Contains("entered ApplySettingsPopup", events);
            Assert.Contains("GraphicsSettingsChangedEvent", events);
            Assert.Contains("UIAudioEvent", events);
            // Worked values: Restart set 1920 x 1080, full screen, quality 2; the clicks made it
            // 1280 x 720, windowed, quality 0.
            Assert.Equal(new object[] { 1280, 720, false, 0 }, new object[] { Screen.width, Screen.height, Screen.fullScreen, QualitySettings.GetQualityLevel() });

            // After this, memory is wiped and the screen is back at 1920 x 1080, full screen,
            // quality 2, so the values at the end can only come from saved settings.
            Restart();
            OpenSettings();
            // Restoring the saved audio mode at start-up must not play UI audio.
            Assert.DoesNotContain("UIAudioEvent", events);
            Assert.True(IsOn("AudioOffToggle") && IsOn("MouseInputToggle") && IsOn("LowQualityToggle") && IsOn("FullScreenOffToggle"));
            Assert.False(IsOn("AudioOnToggle") || IsOn("SwipeInputToggle") || IsOn("HighQualityToggle") || IsOn("FullScreenOnToggle"));
            Assert.Equal(0, Find("ResolutionDropdown").GetComponent<Dropdown>().value);
            Assert.True(Array.Find(Find("LanguageList").GetComponentsInChildren<Toggle>(), t => t.GetComponent<Text>().text == "العربية").isOn);
            Assert.Equal(AudioSettingsService.AudioMode.OFF, Get<AudioSettingsService>().CurrentSetting);
            Assert.Equal(InputSchemeService.InputScheme.Mouse, Get<InputSchemeService>().CurrentInputScheme);
            Assert.Equal(new object[] { 1280, 720, false, 0 }, new object[] { Screen.width, Screen.height, Screen.fullScreen, QualitySettings.GetQualityLevel() });
        }

        [Fact]
        public void AResolutionTheScreenDoesNotOfferChangesNothingAndASavedOneNoLongerOfferedFallsBackToTheHighest()
        {
            ResolutionService service = Get<ResolutionService>();
            // 2560 x 1440 is not among the offered resolutions, so neither the service nor the
            // screen changes.
            service.ApplyResolution(new Resolution { width = 2560, height = 1440, refreshRate = 60 });
            Assert.Equal(1920, service.CurrentResolution.width);
            Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });

            // Offered index 1 is applied and saved before the restart, then taken out of the
            // offered list below.
            service.ApplyResolution(Screen.resolutions[1]);
            Restart();
            Resolution[] offered = Screen.resolutions;
            try
            {
                Screen.resolutions = new[] { offered[0], offered[2] };
                // With the saved entry gone, the service is expected to come back to 1920 wide
                // rather than keep the missing one.
                Assert.Equal(1920, Get<ResolutionService>().CurrentResolution.width);
                Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });
            }
            finally
            {
                // Screen.resolutions is static, so the full list is put back even if an assertion
                // fails.
                Screen.resolutions = offered;
            }
        }

        [Fact]
        public void LowGraphicsShowsTheDefaultTextureInTheOccludedSlotAndHigherModesRestoreIt()
        {
            var defaultTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            var occludedTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            var gizmo = new GameObject("Gizmo");
            // Kept inactive so the private renderer list is filled in before the component becomes
            // active.
            gizmo.SetActive(false);
            Renderer renderer = gizmo.AddComponent<MeshRenderer>();
            renderer.material.SetTexture("_MainTex", defaultTexture);
            renderer.material.SetTexture("_OccTex", occludedTexture);
            JsonUtility.FromJsonOverwrite("{}", gizmo.AddComponent<SwapGizmoTextureOnLowSettings>());
            typeof(SwapGizmoTextureOnLowSettings).GetField("targetedRenderers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(gizmo.GetComponent<SwapGizmoTextureOnLowSettings>(), new[] { renderer });
            gizmo.SetActive(true);
            // At the quality level Restart sets, the occluded slot keeps its own texture.
            Assert.Same(occludedTexture, renderer.material.GetTexture("_OccTex"));

            // LOW puts the _MainTex texture into _OccTex, and MEDIUM puts the original texture
            // back, so the component has to remember it.
            Get<GraphicsSettingsService>().CurrentSetting = GraphicsMode.LOW;
            Assert.Same(defaultTexture, renderer.material.GetTexture("_OccTex"));
            Get<GraphicsSettingsService>().CurrentSetting = GraphicsMode.MEDIUM;
            Assert.Same(occludedTexture, renderer.material.GetTexture("_OccTex"));
        }

        [Fact]
        public void AGamepadMovesTheSelectionBetweenTheSettingsTabsPressesOneAndGoesBack()
        {
            OpenSettings();
            Assert.Same(Find("GeneralTab"), EventSystem.current.currentSelectedGameObject);

            Input.SetAxis("Horizontal", 1f);
            // The axis is held for three frames but the selection moves just one tab to the right.
            EngineLoop.Step(3);
            Input.SetAxis("Horizontal", 0f);
            EngineLoop.Step();
            Assert.Same(Find("GraphicsTab"), EventSystem.current.currentSelectedGameObject);

            // Submit toggles on the selected Graphics tab and switches General off, as in a toggle
            // group.
            Input.SetButton("Submit", true);
            EngineLoop.Step();
            Input.SetButton("Submit", false);
            Assert.True(IsOn("GraphicsTab"));
            Assert.False(IsOn("GeneralTab"));

            // The current controller mapping's Button1 acts as back: after two frames the last
            // recorded event is entering ChapterSelect.
            Input.SetButton(Get<ControllerInputMappingService>().GetCurrentMapping().Button1, true);
            EngineLoop.Step(2);
            Assert.Equal("entered ChapterSelect", events[events.Count - 1]);
            Assert.False(Get<UnityEventSystemService>().GetInputModule<ExtendedStandaloneInputModule>().ExecuteHierarchy);
        }

        [Fact]
        public void AButtonPointingAtAUIElementDrawsThroughItsStateImageAndShowsItsSelectionFrameOnlyWhileSelected()
        {
            // The element has two children: one whose Image is marked as the button state target,
            // and one frame marked as its selection element.
            var element = new GameObject("Element").AddComponent<UIElement>();
            var state = new GameObject("State");
            state.transform.SetParent(element.transform);
            Image stateImage = state.AddComponent<Image>();
            state.AddComponent<UIElementButtonStateTarget>();
            var frame = new GameObject("Frame").AddComponent<UIElementSelectionElementSetting>();
            frame.transform.SetParent(element.transform);

            var buttonObject = new GameObject("Button");
            // Inactive until the private targetElement field is set, so the button already has its
            // target when it wakes.
            buttonObject.SetActive(false);
            buttonObject.AddComponent<Button>();
            buttonObject.AddComponent<InteractiveButtonComponent>();
            var target = buttonObject.AddComponent<TargetElementButtonComponent>();
            typeof(TargetElementButtonComponent).GetField("targetElement", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, element);
            buttonObject.SetActive(true);

            // The button draws through the state child's Image instead of one of its own.
            Assert.Same(stateImage, buttonObject.GetComponent<Button>().image);
            // The frame starts hidden, appears on Select and hides again on DeSelect.
            Assert.False(frame.gameObject.activeSelf);
            target.Select();
            Assert.True(frame.gameObject.activeSelf);
            target.DeSelect();
            Assert.False(frame.gameObject.activeSelf);
        }
        [Fact]
        public void TheTutorialShowsTheTermOfTheCurrentInputSchemeAndKeepsItForASchemeWithoutOne()
        {
            var popup = new GameObject("Tutorial");
            popup.SetActive(false);
            popup.AddComponent<Text>();
            popup.AddComponent<I2.Loc.Localize>();
            var selector = popup.AddComponent<InputSchemeTutorialSelector>();
            // Maps input scheme 0 and scheme 1 to two terms; any other scheme has no entry.
            JsonUtility.FromJsonOverwrite("{\"inputSchemePopups\":[{\"inputScheme\":0,\"term\":\"audio_setting_on\"},{\"inputScheme\":1,\"term\":\"audio_setting_off\"}]}", selector);
            typeof(InputSchemeTutorialSelector).GetField("localize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(selector, popup.GetComponent<I2.Loc.Localize>());
            popup.SetActive(true);
            InputSchemeService schemes = Get<InputSchemeService>();

            selector.InjectDependencies(schemes);
            // Injecting the service applies the entry for the current scheme at once.
            Assert.Equal("audio_setting_on", popup.GetComponent<I2.Loc.Localize>().Term);
            schemes.SetInputScheme(InputSchemeService.InputScheme.Mouse);
            // Switching to Mouse picks the scheme 1 entry, and the Localize component turns it
            // into the text "Off".
            Assert.Equal("Off", popup.GetComponent<Text>().text);
            schemes.SetInputScheme(InputSchemeService.InputScheme.Controller);
            // Controller has no entry, so the term chosen for Mouse is kept.
            Assert.Equal("audio_setting_off", popup.GetComponent<I2.Loc.Localize>().Term);
        }

        [Fact]
        public void AButtonSetNonInteractiveStaysSoWhenInputIsEnabledAgainAndLostFocusGoesBackToTheDefaultButton()
        {
            Get<UnityEventSystemService>().RequireInputModule<ExtendedStandaloneInputModule>();
            var screen = new GameObject("Screen");
            screen.SetActive(false);
            var play = new GameObject("Play");
            play.transform.SetParent(screen.transform);
            play.AddComponent<Button>();
            var playInput = play.AddComponent<InteractiveButtonComponent>();
            play.AddComponent<SettingsButtonComponent>();
            play.AddComponent<DefaultSelectedButtonComponent>();
            var quit = new GameObject("Quit");
            quit.transform.SetParent(screen.transform);
            quit.AddComponent<Button>();
            var quitInput = quit.AddComponent<InteractiveButtonComponent>();
            quit.AddComponent<SettingsButtonComponent>();
            var focus = screen.AddComponent<ForceFocusWhenLost>();
            // The private field names Play as the button to fall back to when focus is lost.
            typeof(ForceFocusWhenLost).GetField("button", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(focus, playInput);
            screen.SetActive(true);

            // EnableInput must not undo an explicit SetInteractive(false): Quit stays
            // non-interactable, while Play is interactable again after a disable and enable.
            quitInput.SetInteractive(false);
            quitInput.EnableInput();
            playInput.DisableInput();
            playInput.EnableInput();
            Assert.False(quit.GetComponent<Button>().interactable);
            Assert.True(play.GetComponent<Button>().interactable);

            // With nothing selected, one frame is enough for ForceFocusWhenLost to select Play
            // again.
            EventSystem.current.SetSelectedGameObject(null);
            EngineLoop.Step();
            Assert.Same(play, EventSystem.current.currentSelectedGameObject);
        }

        private static void Touch(TouchPhase phase, float x, float y)
        {
            // Every touch uses the same finger id, so Began, Moved and Ended read as a single
            // finger.
            Input.SetTouches(new UnityEngine.Touch { fingerId = 3, phase = phase, position = new Vector2(x, y) });
            EngineLoop.Step();
        }

        [Fact]
        public void AFingerPutDownInTheJoystickAreaMovesTheStickUpToItsEdgeAndLettingGoFreesIt()
        {
            GameObject view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Joystick"));
            FenralorJoystick joystick = view.GetComponent<FenralorJoystick>();
            var told = new List<string>();
            joystick.JoystickActivatedEvent += j => told.Add("activated");
            joystick.JoystickDeactivatedEvent += j => told.Add("deactivated");

            // A touch at x = 800 falls outside the joystick area and does not activate it.
            Touch(TouchPhase.Began, 800f, 300f);
            Assert.False(joystick.IsActive);

            Touch(TouchPhase.Began, 300f, 300f);
            Touch(TouchPhase.Moved, 400f, 300f);
            // Moving 100 px right gives 0.5, so the stick's reach here is 200 px.
            Assert.Equal(0.5f, joystick.GetAxis("HorizontalMovement"), 3);
            Touch(TouchPhase.Moved, 300f, 0f);
            // Moving 300 px down goes past that reach, so the axes clamp to (0, -1) and the
            // indicator stops 200 px below the start, at y = 100.
            Assert.Equal(new[] { 0f, -1f }, new[] { joystick.GetAxis("HorizontalMovement"), joystick.GetAxis("VerticalMovement") });
            Assert.Equal(new Vector3(300f, 100f, 0f), Find("JoystickIndicator").transform.position);

            Touch(TouchPhase.Ended, 300f, 0f);
            Assert.False(joystick.IsActive);
            Assert.Equal(0f, joystick.GetAxis("VerticalMovement"));
            // The outside touch added no activation, so exactly one activation and one
            // deactivation were reported.
            Assert.Equal(new[] { "activated", "deactivated" }, told);
        }

        [Fact]
        public void DraggingOnTheSphereTellsItsDragEachFrameAndItsEndButADragStartedElsewhereDoesNot()
        {
            var camera = new GameObject("Camera");
            // The camera looks along +z at the origin, where the sphere collider sits, so the
            // screen centre is over the sphere.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Camera>();
            var sphere = new GameObject("Sphere");
            sphere.AddComponent<SphereCollider>();
            var interaction = sphere.AddComponent<SphereRotateInteraction>();
            int drags = 0, ends = 0;
            interaction.MouseDragEvent += () => drags++;
            interaction.EndDragEvent += () => ends++;
            Vector3 centre = camera.GetComponent<Camera>().WorldToScreenPoint(Vector3.zero);

            // This press starts at the screen corner, off the sphere, so moving onto the sphere
            // while holding the button must not count as a drag.
            Input.SetMousePosition(Vector3.zero);
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMousePosition(centre);
            EngineLoop.Step(3);
            Input.SetMouseButton(0, false);
            EngineLoop.Step();
            Assert.Equal(new[] { 0, 0 }, new[] { drags, ends });

            // The press starts over the sphere; each of the three frames after the 40 px move
            // reports a drag, and the release reports one end.
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMousePosition(centre + new Vector3(40f, 0f, 0f));
            EngineLoop.Step(3);
            Input.SetMouseButton(0, false);
            EngineLoop.Step();
            Assert.Equal(new[] { 3, 1 }, new[] { drags, ends });
        }
    }
}
