/*
 * Drives the debug menu the way a user would, by pressing its key and clicking GUILayout buttons
 * by their labels. It then checks what each page changes in the game's services. Every test points
 * Application.persistentDataPath at its own temporary directory and turns ShowFPS off. Dispose
 * puts both back and deletes that directory, so saved state from one test does not reach the next.
 * Click presses a button and then steps one frame so the press is handled.
 */
using System;
using System.IO;
using Fenralor.Utils.DebugMenu;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class DebugMenuTests : IDisposable
    {
        /// <summary>
        /// The GUID makes the directory unique to each test instance.
        /// </summary>
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "debug-menu-tests-" + Guid.NewGuid().ToString("N"));

        public DebugMenuTests()
        {
            Engine.Clean();
            Application.persistentDataPath = dataPath;
            // ShowFPS is static, so it is reset both here and in Dispose.
            GameDebugMenuService.ShowFPS = false;
        }

        public void Dispose()
        {
            GameDebugMenuService.ShowFPS = false;
            Application.persistentDataPath = null;
            // Deleted recursively, and only if the test created it.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        private static void Click(string text)
        {
            GUILayout.Click(text);
            EngineLoop.Step();
        }

        [Fact]
        public void TheMenuOpensWithItsKeyAndUnlocksEveryMission()
        {
            // Getting the service creates it; for one frame with the menu closed, no Unlock page
            // is shown.
            GlobalServiceLocator.Instance.Get<DebugMenuBaseGUIService>();
            EngineLoop.Step();
            Assert.DoesNotContain("[Unlock]", GUI.LastShown);

            // Opens the menu, goes to the Unlock page, then presses its button.
            Engine.ToggleDebugMenu();
            Click("Unlock");
            Click("Unlock all missions");

            MissionUnlockedService unlocked = GlobalServiceLocator.Instance.Get<MissionUnlockedService>();
            // Every mission in the database must now count as completed.
            Assert.All(GlobalServiceLocator.Instance.Get<MissionDatabase>().GetMissions(), mission => Assert.True(unlocked.IsMissionCompleted(mission)));
        }

        [Fact]
        public void TheLogViewerShowsTheGamesLogLinesAndTheInputSchemeSwitches()
        {
            Engine.ToggleDebugMenu();
            // The warning is logged before the Logs page is opened, and the crash-test button
            // throws. One more frame later both lines show in the viewer.
            Debug.LogWarning("Something to see");
            Click("Throw exception (crash test)");
            Click("Logs");
            EngineLoop.Step();
            Assert.Contains("Something to see", GUI.LastShown);
            Assert.Contains(GUI.LastShown, shown => shown.Contains("Totally broke the game!"));
            // Exit leaves the Logs page so that the Input page can be reached from the menu.
            Click("Exit");

            Click("Input");
            Click("Click");
            Assert.Equal(InputSchemeService.InputScheme.Mouse, GlobalServiceLocator.Instance.Get<InputSchemeService>().CurrentInputScheme);
        }

        [Fact]
        public void TheQualityMenuRaisesTheQualityAndTurnsOnTheFPSMeter()
        {
            // The meter has to exist in the scene for the fps label to appear.
            new GameObject("FPSMeter").AddComponent<FPSMeter>();
            GraphicsSettingsService graphics = GlobalServiceLocator.Instance.Get<GraphicsSettingsService>();
            // Starting at MEDIUM, one press of ">" should give HIGH.
            graphics.CurrentSetting = GraphicsMode.MEDIUM;
            Engine.ToggleDebugMenu();
            Click("Quality");
            Click(">");
            Click("Show FPS");
            // Ten frames give the meter time to report a rate above zero.
            EngineLoop.Step(10);

            Assert.Equal(GraphicsMode.HIGH, graphics.CurrentSetting);
            // A label such as "60 fps" passes: it ends in " fps" and the part before the space
            // parses as a positive number.
            Assert.Contains(GUI.LastShown, shown => shown.EndsWith(" fps") && int.TryParse(shown.Split(' ')[0], out int fps) && fps > 0);
        }

        /// <summary>
        /// The along object may take at most 2 steps along x. Three forward moves put the mover at
        /// z = 3, while the along object, moving back and forth, ends at x = 1. Reset puts it back
        /// at the origin.
        /// </summary>
        [Fact]
        public void AMoversStepMovesItsMoveAlongObjectsBackAndForth()
        {
            var along = new GameObject("Along").AddComponent<MoveAlong>();
            JsonUtility.FromJsonOverwrite("{\"direction\":{\"x\":1,\"y\":0,\"z\":0},\"maxSteps\":2}", along);
            var mover = new GameObject("Mover").AddComponent<Mover>();
            // The private alongMovers array is set by reflection to hold the one along object.
            typeof(Mover).GetField("alongMovers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mover, new[] { along });

            mover.Move(Vector3.forward);
            mover.Move(Vector3.forward);
            mover.Move(Vector3.forward);

            Assert.Equal(new Vector3(0f, 0f, 3f), mover.transform.position);
            Assert.Equal(new Vector3(1f, 0f, 0f), along.transform.position);
            mover.Reset();
            Assert.Equal(Vector3.zero, along.transform.position);
        }
    }
}
