/*
 * Drives the whole app flow against generated corridor scenes and checks the level screens through
 * UI text, button state and recorded events. The constructor resets the engine and points
 * persistent data at a fresh temp folder. It registers a corridor builder for each mission scene
 * and an empty menu scene, records every global event, then starts the app flow. Enter pushes a
 * chosen mission through two Next events into play. Swipes, direct button clicks and frame steps
 * then move the game, and State reads the last flow state entered from the recorded events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The screens of a level, from the app flow: the HUD, retry, the checkpoint and tutorial popups,
    /// hints and the result screen. Each mission's scene is a corridor east: the start, a checkpoint
    /// facing back at x = 2, the exit at x = 3.
    /// </summary>
    [Collection("Engine")]
    public class LevelScreensTests : IDisposable
    {
        /// <summary>
        /// A new folder for each instance, so whatever the game writes under persistentDataPath
        /// during one test is not seen by another; Dispose deletes it.
        /// </summary>
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "screens-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every event published on GlobalEvents since construction, in order; State and the
        /// assertions read it.
        /// </summary>
        private readonly List<object> events = new List<object>();

        public LevelScreensTests()
        {
            Engine.Clean();
            Application.persistentDataPath = dataPath;
            foreach (string scene in new[] { "Dubai_01", "Dubai_02", "Afghanistan_01" })
            {
                // The lambda captures the foreach variable, and in C# 5 and later each iteration
                // has its own copy, so each builder sees its own scene name; only Dubai_01 gets
                // the tutorial flow.
                SceneManager.RegisterSceneBuilder(scene, () => Corridor(scene == "Dubai_01"));
            }
            // The menu scene builds nothing; it only has to be loadable for Quit and the last
            // mission's Next to return to it.
            SceneManager.RegisterSceneBuilder(GameService.MENU_SCENE, () => { });
            // Subscribed before AppFlow starts, so the first state entered is already in the list.
            Get<GlobalEvents>().SubscribeToAnyEvent(events.Add);
            // Marked DontDestroyOnLoad so it survives the scene loads that Enter, Next and Quit
            // cause.
            UnityEngine.Object.DontDestroyOnLoad(new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>().gameObject);
            Engine.AppFlow();
            // One frame lets the flow enter its first state before any test acts.
            EngineLoop.Step();
        }

        public void Dispose()
        {
            Application.persistentDataPath = null;
            // Recursive delete, and only if the game actually created the folder.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        private static T Get<T>() where T : IService
        {
            return GlobalServiceLocator.Instance.Get<T>();
        }

        /// <summary>
        /// Four tiles east: a checkpoint on the third, the exit on the fourth; the tutorial mission
        /// has its tutorial flow.
        /// </summary>
        private static void Corridor(bool tutorial)
        {
            // The exit is three walks east of the start, which is why Win swipes right three times
            // and the result screen then reports 3 moves used.
            LevelScene.Build(new[] { "PlayerStartLocation 0 0 0 E Graphic=Characters/Hero", "Surface 0 0 0 normal=Y", "Surface 1 0 0 normal=Y",
                "Surface 2 0 0 normal=Y", "Surface 3 0 0 normal=Y", "Checkpoint 2 0 0 W graphic=child", "Exit 3 0 0 E graphic=child",
                tutorial ? "TutorialFlow 0 0 0 stateMachine={\"stateMachineData\":\"TutorialFlow\"}" : "" });
        }

        /// <summary>
        /// What mission select and the loading screen do: into the mission's level.
        /// </summary>
        private void Enter(string missionId)
        {
            // Sets the mission directly, as mission select would on a pick.
            Get<MissionSelectionService>().SetCurrentMission(Get<MissionDatabase>().GetMission(missionId));
            // The first Next leaves mission select and the second the loading screen; the 200
            // frames let the scene load and the Game state be entered.
            Flow(new NextEvent());
            Flow(new NextEvent());
            EngineLoop.Step(200);
        }

        private static void Flow(IEvent evt)
        {
            // The event goes to the channel of the topmost flow layer only; the cast throws if
            // that layer is not a LayerActivator.
            var top = (Fenralor.Utils.NodeRuntime.LayerActivator) Get<FlowLayerService>().Stack.Activator.TopLayer;
            // Invoked under the event's runtime type, so handlers for the concrete type receive it
            // even though evt is typed as IEvent.
            Engine.Channel(top).Invoke(evt.GetType(), evt);
            EngineLoop.Step();
        }

        private static void Click(string name)
        {
            // onClick.Invoke runs the listeners without a pointer event or an interactable check;
            // if no object has that name, Find yields null and this throws.
            EngineLoop.Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.Step(3);
        }

        private string State
        {
            // Last throws if no state has been entered yet.
            get { return events.OfType<OnStateEnteredEvent>().Last().State.Name; }
        }

        private static float PlayerX
        {
            // Only x is read because every corridor tile lies at y = 0, z = 0.
            get { return Get<Player>().CurrentNode.SurfacePosition.x; }
        }

        private static string Text(string name)
        {
            // FirstOrDefault gives null when no object of that name exists, which is how a closed
            // popup is asserted.
            return EngineLoop.FindAll().Where(g => g.name == name).Select(g => g.GetComponent<UnityEngine.UI.Text>().text).FirstOrDefault();
        }

        private static string[] Descriptions()
        {
            // Every Description text in scene order; on entering Dubai_01 that is the exit
            // objective followed by the move-limit objective.
            return EngineLoop.FindAll().Where(g => g.name == "Description").Select(g => g.GetComponent<UnityEngine.UI.Text>().text).ToArray();
        }

        private void Win()
        {
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            // Three walks take the player from x = 0 to the exit at x = 3; 300 frames let the win
            // and the result screen play out.
            EngineLoop.Step(300);
        }

        [Fact]
        public void TheHudShowsTheMissionsObjectivesAndUpdatesThemAsMovesAreMade()
        {
            Enter("Dubai_01");
            Assert.Equal("Game", State);
            Assert.Equal(new[] { "Reach the exit", "Use at most 12 moves (12 left)" }, Descriptions());

            Engine.Swipe(1, 0);
            // One move: 12 left drops to 11.
            Assert.Equal("Use at most 12 moves (11 left)", Descriptions().Last());
        }

        [Fact]
        public void RetryAsksFirstNoGoesOnAndYesGoesBackToTheLastCheckpoint()
        {
            Enter("Dubai_01");
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            Click("RetryButton");
            // No closes the popup without raising RetryEvent and leaves the player on the
            // checkpoint tile at x = 2.
            Click("NoButton");
            Assert.DoesNotContain(events, e => e is RetryEvent);
            Assert.Equal(2f, PlayerX);

            Click("RetryButton");
            Click("YesButton");
            EngineLoop.Step(3);
            // Yes raises exactly one RetryEvent; the player stays at x = 2 because the last
            // checkpoint is on that tile.
            Assert.Single(events.OfType<RetryEvent>());
            Assert.Equal(2f, PlayerX);
        }

        [Fact]
        public void TheHudKeepsBothButtonsForThisPlayerAndItsQuitButtonTakesNoInputOnceTheExitIsReached()
        {
            Enter("Dubai_02");
            Assert.NotNull(EngineLoop.Find("RetryButton"));
            Assert.Null(EngineLoop.Find("HUD(Clone)").GetComponent<UnityEngine.UI.VerticalLayoutGroup>());
            var quit = EngineLoop.Find("QuitButton").GetComponent<UnityEngine.UI.Button>();
            Assert.True(quit.interactable);
            Win();
            // The same button object is checked before and after the win.
            Assert.False(quit.interactable);
        }

        [Fact]
        public void RetryWithNoCheckpointGoesBackToTheStart()
        {
            Enter("Dubai_01");
            Engine.Swipe(1, 0);
            Click("RetryButton");
            Click("YesButton");
            EngineLoop.Step(3);
            // After one walk the player was at x = 1; with no checkpoint reached, retry returns to
            // x = 0.
            Assert.Equal(0f, PlayerX);
            // the HUD, hidden while the popup asked, shows again
            Assert.True(EngineLoop.Find("HUD(Clone)").GetComponent<CanvasGroup>().interactable);
        }

        [Fact]
        public void ReachingACheckpointShowsItsPopupAndTheTutorialMissionShowsItsTutorial()
        {
            Enter("Dubai_01");
            Assert.Equal("Swipe to move", Text("Panel"));
            Engine.Swipe(1, 0);
            // The tutorial panel is gone after the first move, and no checkpoint popup shows yet
            // at x = 1.
            Assert.Null(Text("Panel"));
            Assert.Null(Text("CheckpointReached"));

            Engine.Swipe(1, 0);
            Assert.Equal("Checkpoint reached", Text("CheckpointReached"));
            // 150 frames are enough for the checkpoint popup to close by itself.
            EngineLoop.Step(150);
            Assert.Null(Text("CheckpointReached"));
        }

        [Fact]
        public void TheTutorialTellsTheMoveOfTheInputScheme()
        {
            Get<InputSchemeService>().SetInputScheme(InputSchemeService.InputScheme.Mouse);
            Enter("Dubai_01");
            Assert.Equal("Click where you want to go", Text("Panel"));
            Get<InputSchemeService>().SetInputScheme(InputSchemeService.InputScheme.Controller);
            // Switching the scheme mid-level updates the panel text without reloading.
            Assert.Equal("Use the stick to move", Text("Panel"));
        }

        [Fact]
        public void AHintPlaysTheAreasSolutionMoveByMoveAndStoppingItGivesControlBack()
        {
            HintPlaybackService playback = Get<HintPlaybackService>();
            Enter("Dubai_01");
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            Click("HintButton");
            Click("YesButton");
            EngineLoop.Step(3);
            Assert.Contains(events, e => e is SolutionSelectionController.SolutionUsedEvent);
            // Taking the hint moves the player back to the area's start at x = 0 before playback
            // begins.
            Assert.Equal(0f, PlayerX);
            Assert.True(playback.PlaybackRunning);
            Assert.Equal("CompleteMissionObjective", playback.HintName);

            // the solution's first move is the walk east; its second climbs a ledge this corridor lacks,
            // so the walk on east is not offered while the hint plays
            Engine.Swipe(1, 0);
            Assert.Equal(1f, PlayerX);
            Engine.Swipe(1, 0);
            Assert.Equal(1f, PlayerX);
            Assert.True(playback.PlaybackRunning);

            Click("HintButton");
            Click("YesButton");
            // A second hint press confirmed with Yes stops playback, and the next swipe moves
            // freely to x = 2.
            Assert.False(playback.PlaybackRunning);
            Engine.Swipe(1, 0);
            Assert.Equal(2f, PlayerX);
        }

        [Fact]
        public void AHintWithNoSolutionForTheAreaOffersOnlyNo()
        {
            Enter("Afghanistan_01");
            Engine.Swipe(1, 0);
            Click("HintButton");
            // With no solution for this area only No is offered; closing the popup leaves playback
            // off and input working.
            Assert.Null(EngineLoop.Find("YesButton"));
            Click("NoButton");
            Assert.False(Get<HintPlaybackService>().PlaybackRunning);
            Engine.Swipe(1, 0);
            Assert.Equal(2f, PlayerX);
        }

        [Fact]
        public void WinningShowsTheResultScreenWithTheObjectivesAwardedAndNextStartsTheNextMission()
        {
            Get<ObjectiveAwardService>();
            Enter("Dubai_01");
            Win();
            Assert.Equal("Result", State);
            Assert.Equal("1 / Rooftop", Text("AreaName"));
            // Three moves were used, one for each swipe Win made.
            Assert.Equal("Use at most 12 moves (3 used)", Descriptions().Last());
            // the data of each objective the run completed flew to the count, which then took it in
            Assert.Equal(2, events.OfType<UIAudioEvent>().Count(e => e.AudioType == "RESULTS_DATA_MOVE_END"));
            Assert.Equal("2/5", Text("DataCollected"));
            Assert.All(Get<MissionObjectiveService>().GetCollection("Dubai_01").CurrentObjectives, o => Assert.True(o.Awarded));

            Click("NextButton");
            EngineLoop.Step(200);
            Assert.Equal("Game", State);
            // Next loads the following mission and puts the player back at its start.
            Assert.Equal("Dubai_02", Get<GameService>().LoadedMission.MissionIdentifier);
            Assert.Equal(0f, PlayerX);
        }

        [Fact]
        public void AChapterObjectiveShowsItsOwnTextOnTheHudAndTheResultScreen()
        {
            Enter("Afghanistan_01");
            Assert.Equal("Complete the Afghanistan chapter", Descriptions().Last());
            Win();
            // After the win the result screen lists all three objectives, the chapter one last.
            Assert.Equal(new[] { "Reach the exit", "Collect the data", "Complete the Afghanistan chapter" }, Descriptions());
        }

        [Fact]
        public void TheResultScreensRetryPlaysTheMissionAgainAndQuitGoesBackToChapterSelect()
        {
            Enter("Dubai_01");
            Win();
            Click("RetryButton");
            EngineLoop.Step(3);
            Assert.Equal("Game", State);
            // The result screen's Retry reloads the same mission from its start.
            Assert.Equal("Dubai_01", Get<GameService>().LoadedMission.MissionIdentifier);
            Assert.Equal(0f, PlayerX);

            Win();
            Click("QuitButton");
            Assert.Equal("ChapterSelect", State);
            // Quit both enters ChapterSelect and loads the menu scene.
            Assert.Equal(GameService.MENU_SCENE, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheLastMissionsNextGoesBackToChapterSelect()
        {
            Enter("Dubai_02");
            Win();
            Click("NextButton");
            Assert.Equal("ChapterSelect", State);
            // Dubai_02 has no following mission, so Next returns to chapter select with no mission
            // loaded.
            Assert.Null(Get<GameService>().LoadedMission);
        }
    }
}
