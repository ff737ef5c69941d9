/*
 * Each test starts on a clean engine, with a fresh temporary persistentDataPath, English, a stub
 * scene for Dubai_01 and a recorder of the names of states the flow enters. It then drives the app
 * flow as a user would: Click calls a button's onClick directly, Submit and Press hold an input
 * for one frame, and taps set the mouse over a world point. Assertions read the entered states,
 * the selected object and the texts. Dispose restores the language and deletes the temporary
 * directory. The two settings Dispose leaves out, the locator's state and the platform, are reset
 * by the next constructor's clean and by the tvOS test's finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;
using I2.Loc;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The menus of the app flow (chapter select, mission select, loading) and their texts, clicked as a user would.
    /// </summary>
    [Collection("Engine")]
    public class LocalizationMenuTests : IDisposable
    {
        /// <summary>
        /// States in the order they were entered. One new list per test, because xUnit creates the
        /// class again for each test.
        /// </summary>
        private readonly List<string> entered = new List<string>();

        public LocalizationMenuTests()
        {
            Engine.Clean();
            // Whatever the app writes under persistentDataPath goes into a directory used only by
            // this test, so unlocks and progress do not carry over.
            Application.persistentDataPath = Directory.CreateTempSubdirectory("menu-tests-").FullName;
            LocalizationManager.CurrentLanguageCode = "en";
            // Loading the first Dubai mission yields a scene holding only an object named
            // Dubai_01, which the loading test looks for.
            SceneManager.RegisterSceneBuilder("Dubai_01", () => new GameObject("Dubai_01"));
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Subscribe<Fenralor.Utils.OnStateEnteredEvent>(e => entered.Add(e.State.Name));
        }

        public void Dispose()
        {
            LocalizationManager.CurrentLanguageCode = "en";
            Directory.Delete(Application.persistentDataPath, true);
            Application.persistentDataPath = null;
        }

        private static void StartAppFlow()
        {
            FlowLayerStack stack = Engine.AppFlow();
            // Two frames let the flow enter its first state and build the chapter screen.
            EngineLoop.Step(2);
        }

        private static void Click(string name)
        {
            // Skips raycasting and the event system entirely. A name that Find does not resolve
            // makes this throw rather than fail an assertion.
            EngineLoop.Find(name).GetComponent<Button>().onClick.Invoke();
            EngineLoop.Step();
        }

        private static void Submit()
        {
            // Held for one frame and then released, so the event system sees one submit.
            Input.SetButton("Submit", true);
            EngineLoop.Step();
            Input.SetButton("Submit", false);
            EngineLoop.Step();
        }

        private static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineLoop.Step();
            Input.SetKey(key, false);
            EngineLoop.Step();
        }

        private static string[] Texts(string name)
        {
            // The object's own Text and those of its children, in hierarchy order.
            return EngineLoop.Find(name).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        }

        [Fact]
        public void AChapterOpensItsMissionsOnlyOnceItIsUnlocked()
        {
            StartAppFlow();
            Click("AfghanistanButton");
            // A locked chapter ignores repeated clicks: the flow stays in ChapterSelect and no
            // select button appears.
            Click("AfghanistanButton");
            Assert.Equal(new[] { "ChapterSelect" }, entered);
            Assert.Null(EngineLoop.Find("SelectButton"));
            Assert.Contains("Complete the previous chapter", Texts("AfghanistanButton"));
            // each chapter's label counts its own objectives
            Assert.Contains("0/3", Texts("AfghanistanButton"));
            Assert.Contains("0/5", Texts("DubaiButton"));

            // The first click on an open chapter only picks it: it shows its character and video
            // and turns the globe there.
            Click("DubaiButton");
            Assert.Equal(new[] { "Denise" }, Texts("CharacterName"));
            Assert.Equal("Denise_Office.mp4", UnityEngine.Object.FindObjectOfType<MediaPlayer>().Path);
            Assert.DoesNotContain("Complete the previous chapter", Texts("DubaiButton"));
            // 600 frames give the globe time to reach the location. Only then does the second
            // click open MissionSelect.
            EngineLoop.Step(600);
            Assert.True(EarthController.LocationReached);
            Click("DubaiButton");
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect" }, entered);
        }

        [Fact]
        public void AGamepadPicksTheChapterAndTheMissionSelectedAtStart()
        {
            StartAppFlow();
            Assert.Equal("DubaiButton", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
            // As with clicks, the first submit picks the preselected chapter and the second opens
            // it.
            Submit();
            Submit();
            Assert.Equal("Mission1", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
            // The third submit starts the preselected first mission, entering Loading.
            Submit();
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect", "Loading" }, entered);
        }

        [Fact]
        public void OnceAChapterIsPickedATapOnItsLocationOpensItAndTheGamepadComesBackToIt()
        {
            StartAppFlow();
            // the debug menu unlocks every chapter
            Engine.ToggleDebugMenu();
            foreach (string button in new[] { "Unlock", "Unlock all missions" })
            {
                // Clicks the immediate-mode button with that label, one frame each.
                GUILayout.Click(button);
                EngineLoop.Step();
            }
            Engine.ToggleDebugMenu();
            Click("OrlandoButton");
            // 120 frames for the globe to turn toward Orlando before its location is tapped.
            EngineLoop.Step(120);
            // From this pose the ray to Orlando passes close by the ISS marker's box on screen.
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(EngineLoop.Find("OrlandoLocation").transform.position));
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step(2);
            Assert.Equal(new[] { "Orlando" }, Texts("Title"));

            Press(KeyCode.Escape);
            // Escape leaves MissionSelect, and these frames let ChapterSelect rebuild and give
            // focus back to the chapter that was opened.
            EngineLoop.Step(4);
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect", "ChapterSelect" }, entered);
            Assert.Equal("OrlandoButton", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        }

        [Fact]
        public void APopupBlocksTheLevelListItsScreenMakesAfterItOpens()
        {
            StartAppFlow();
            Click("DubaiButton");
            Click("SelectButton");
            // The dialog opens after MissionSelect has already built its level list, and its
            // callback does nothing.
            GlobalServiceLocator.Instance.Get<PopupService>().ShowDialog(Popups.REVIEW_APP, layer => { });
            EngineLoop.Step(2);
            // Every LevelButton found (five here) has been made non-interactable by the popup.
            Assert.Equal(new[] { false, false, false, false, false },
                EngineLoop.FindAll().Where(g => g.GetComponent<LevelButton>() != null).Select(g => g.GetComponent<Button>().interactable));
        }

        [Fact]
        public void DraggingTheGlobeTurnsIt()
        {
            StartAppFlow();
            Vector3 dubai = EngineLoop.Find("DubaiLocation").transform.position;
            Vector3 at = Camera.main.WorldToScreenPoint(EngineLoop.Find("Earth").transform.position);
            Input.SetMousePosition(at);
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            // A 100-pixel drag to the right from the globe's centre on screen.
            Input.SetMousePosition(at + new Vector3(100f, 0f, 0f));
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            // Vector3.Angle compares the location's positions as vectors from the world origin, so
            // a turn of the globe shows as an angle over 2 degrees.
            Assert.True(Vector3.Angle(dubai, EngineLoop.Find("DubaiLocation").transform.position) > 2f);
        }

        [Fact]
        public void MissionSelectShowsEachMissionWithItsObjectivesAndStartsOnlyAnOpenOne()
        {
            StartAppFlow();
            Click("DubaiButton");
            Click("SelectButton");
            Assert.Equal(new[] { "Dubai" }, Texts("Title"));
            Assert.Contains("02/Plant Room", Texts("Mission2"));
            Assert.Equal(new[] { "Escape", "Few moves", "Leave the red item" },
                EngineLoop.Find("Mission2").GetComponentsInChildren<ObjectiveTile>().Select(t => t.GetComponentInChildren<Text>().text));

            // Mission2 is locked, so clicking its tile leaves the flow in MissionSelect.
            Click("Mission2");
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect" }, entered);

            // The level list offers every mission, locked or not.
            Assert.Equal(new[] { "Dubai_01", "Dubai", "Dubai_02", "Dubai", "Afghanistan_01", "Afghanistan", "Orlando_01", "Orlando", "ISS_01", "ISS" }, Texts("Levels"));
            // Single throws unless exactly one LevelButton's own Text reads Orlando_01. The list
            // starts that mission even though its chapter is still locked.
            EngineLoop.FindAll().Single(g => g.GetComponent<LevelButton>() != null && g.GetComponent<Text>().text == "Orlando_01").GetComponent<Button>().onClick.Invoke();
            EngineLoop.Step();
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect", "Loading" }, entered);
            Assert.Equal("Orlando_01", GlobalServiceLocator.Instance.Get<MissionSelectionService>().CurrentMission.MissionIdentifier);
        }

        [Fact]
        public void TheMenusEffectsPlayAndATapOnTheGlobeGoesThroughTheFocusFrame()
        {
            StartAppFlow();
            Transform dubai = EngineLoop.Find("DubaiButton").transform;
            Click("DubaiButton");
            // The press effect shrinks the button to 0.9 right after the click, and 30 frames
            // later it is back to 1.
            Assert.Equal(0.9f, dubai.localScale.x, 3);
            EngineLoop.Step(30);
            Assert.Equal(1f, dubai.localScale.x);
            EngineLoop.Step(150);
            // 150 frames later the recording label is partway through a fade, neither hidden nor
            // fully shown.
            Assert.InRange(EngineLoop.Find("CameraRec").GetComponent<Text>().color.a, 0.01f, 0.99f);

            // A tap on the globe at the picked chapter's location opens its missions, like a
            // second click on its button.
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(EngineLoop.Find("DubaiLocation").transform.position));
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step(2);
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect" }, entered);
            Assert.Equal(new[] { "Dubai" }, Texts("TitleShadow"));
            Image frame = EngineLoop.Find("DividerFrame").GetComponent<Image>();
            // The right divider's button uses the frame's Image as its target graphic.
            Assert.Same(frame, EngineLoop.Find("RightDivider").GetComponent<Button>().image);
            Image glow = EngineLoop.Find("Active").GetComponent<Image>();
            float alpha = glow.color.a;
            EngineLoop.Step(5);
            // The glow's alpha changes within five frames, so its effect is running.
            Assert.NotEqual(alpha, glow.color.a);
        }

        [Fact]
        public void OnAppleTvTheSelectedChapterButtonGrows()
        {
            // Set before the flow starts, so the chapter screen is built for tvOS. The finally
            // restores it for the later tests.
            Application.platform = RuntimePlatform.tvOS;
            try
            {
                StartAppFlow();
                // The preselected chapter is scaled to 1.3 while it has focus.
                Assert.Equal(1.3f, EngineLoop.Find("DubaiButton").transform.localScale.x, 3);
                // One frame of the Vertical axis at -1 moves focus away, and the chapter it leaves
                // shrinks back to 1.
                Input.SetAxis("Vertical", -1f);
                EngineLoop.Step();
                Input.SetAxis("Vertical", 0f);
                EngineLoop.Step();
                Assert.NotEqual("DubaiButton", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
                Assert.Equal(1f, EngineLoop.Find("DubaiButton").transform.localScale.x, 3);
            }
            finally
            {
                Application.platform = RuntimePlatform.WindowsPlayer;
            }
        }

        [Fact]
        public void TheLoadingScreenShowsTheMissionInTheCurrentLanguageThenTheLevelStarts()
        {
            StartAppFlow();
            Click("DubaiButton");
            Click("DubaiButton");
            // Switching before Mission1 is clicked makes the loading screen build in Arabic.
            LocalizationManager.CurrentLanguageCode = "ar";
            Click("Mission1");

            Assert.Equal(new[] { "1 / Rooftop" }, Texts("AreaName"));
            Assert.Equal(new[] { "ةسدنهم" }, Texts("Function"));
            Assert.Contains("(0 تمدختسا) رثكألا ىلع ةكرح 12 مدختسا", Texts("Objectives"));
            // Switching back updates the texts already shown, without reopening the screen.
            LocalizationManager.CurrentLanguageCode = "en";
            Assert.Equal(new[] { "Engineer" }, Texts("Function"));
            Assert.Contains("Use at most 12 moves (0 used)", Texts("Objectives"));

            // Three frames finish loading: the loading screen is gone, and the stub scene from the
            // constructor is present.
            EngineLoop.Step(3);
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect", "Loading", "Game" }, entered);
            Assert.Null(EngineLoop.Find("Loading(Clone)"));
            Assert.NotNull(EngineLoop.Find("Dubai_01"));
        }

        [Fact]
        public void TermsAndLinksFollowTheCurrentLanguage()
        {
            StartAppFlow();
            LocalizationManager.CurrentLanguageCode = "ar";
            // Changing the code also switches the text direction to right-to-left.
            Assert.True(LocalizationManager.IsRight2Left);
            Assert.Equal(new[] { "ةيصوصخلا ةسايس" }, Texts("PrivacyButton"));
            Assert.Equal("https://example.com/ar/privacy", EngineLoop.Find("PrivacyButton").GetComponent<PrivacyURLButtonUI>().URL);
            // Both link buttons pick the address that matches the current language.
            Assert.Equal("https://example.com/ar/terms", EngineLoop.Find("TermsButton").GetComponent<TermsAndConditionsURLButtonUI>().URL);
        }

        [Fact]
        public void AMissingTermGivesNothingAndParametersAreFilledOnlyWhereShown()
        {
            // An unknown term gives null rather than an empty string or the term itself.
            Assert.Null(ScriptLocalization.Get("Chapter Info/no_such_term"));

            // Shown, the purchase text's parameter is filled by the price service.
            GlobalServiceLocator.Instance.Get<GlobalLocalizationParamsService>();
            var shown = new GameObject("Offer");
            shown.AddComponent<Text>();
            shown.AddComponent<Localize>().SetTerm("Make every move cound in over 50 levels for just  PRICE");
            Assert.Equal("Make every move count in over 50 levels for just ?", shown.GetComponent<Text>().text);

            // A parameter nobody gives stays visible; one passed to the tile fills every text of it.
            var tile = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Objectives/MovesWithText")).GetComponent<ObjectiveTileWithText>();
            // A parameter no one supplies stays in the text in its braces.
            Assert.Equal("Use at most {[NUMBER OF MOVES]} moves ({[NUMBER OF MOVES USED]} used)", tile.GetComponentInChildren<Text>().text);
            // Only the named parameter is filled, in every Text of the tile, and the other
            // placeholder is left as it is.
            tile.PassParameter("NUMBER OF MOVES", "7");
            Assert.Equal(new[] { "Use at most 7 moves ({[NUMBER OF MOVES USED]} used)", "Use at most 7 moves ({[NUMBER OF MOVES USED]} used)" },
                tile.GetComponentsInChildren<Text>().Select(t => t.text));
        }
    }
}
