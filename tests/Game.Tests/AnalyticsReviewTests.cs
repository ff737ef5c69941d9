/*
 * Drives the app flow frame by frame and checks analytics events, the first-time-user funnel, the
 * ad timer, the settings screen's buttons and the review popup by reading back logged messages.
 * Restart gives each run a clean engine on the same temporary storage folder, so what one run
 * stores is seen by the next. Flow hands an event to the current flow stack's activator and then
 * steps a frame. Enter chains such events from choosing a mission into its level, and Sent and
 * Click read the captured log and press buttons. Dispose restores the frame time and data path and
 * deletes the folder.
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
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class AnalyticsReviewTests : IDisposable
    {
        /// <summary>
        /// A folder unique to this instance, so no two instances share stored progress; Dispose
        /// deletes it with everything inside.
        /// </summary>
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "analytics-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every log message in arrival order; Restart clears it, so checks after a restart see
        /// only the new run's messages.
        /// </summary>
        private readonly List<string> logs = new List<string>();
        /// <summary>
        /// Replaced by every Restart, so Flow always talks to the current run's activator.
        /// </summary>
        private FlowLayerStack stack;

        public AnalyticsReviewTests()
        {
            Restart();
            // Each builder makes an empty GameObject named after the scene, so both mission scenes
            // and the menu scene can be loaded by name.
            foreach (string scene in new[] { "Dubai_01", "Dubai_02", GameService.MENU_SCENE })
            {
                UnityEngine.SceneManagement.SceneManager.RegisterSceneBuilder(scene, () => new GameObject(scene));
            }
            Debug.LogReceived += OnLog;
            // A second a frame, so that the waits of minutes take few frames.
            EngineLoop.DeltaTime = 1f;
        }

        public void Dispose()
        {
            Debug.LogReceived -= OnLog;
            EngineLoop.DeltaTime = 1f / 60f;
            Application.persistentDataPath = null;
            // The recursive delete is skipped when nothing created the folder.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        private void OnLog(LogType type, string message)
        {
            logs.Add(message);
        }

        /// <summary>
        /// As a new run of the program with the same storage folder, on the app flow's first screen.
        /// </summary>
        private void Restart()
        {
            Engine.Clean();
            // The data path is set after Engine.Clean, so the new run reads and writes the same
            // folder as the run before it.
            Application.persistentDataPath = dataPath;
            logs.Clear();
            // The play-time tracker is created before the app flow, so play time counts from the
            // run's start; the review checks wait 600 one-second frames for it.
            Get<Fenralor.Utils.Data.TimePlayedTrackerService>();
            stack = Engine.AppFlow();
            EngineLoop.Step();
        }

        private static T Get<T>() where T : IService
        {
            return GlobalServiceLocator.Instance.Get<T>();
        }

        private void Flow(IEvent evt)
        {
            // The event is sent under its runtime type, so this one method serves every event
            // class; the frame after it lets the flow act on the event.
            Engine.Channel(stack.Activator).Invoke(evt.GetType(), evt);
            EngineLoop.Step();
        }

        /// <summary>
        /// What the mission select and loading screens do: into the mission's level.
        /// </summary>
        private void Enter(string missionId)
        {
            Get<MissionSelectionService>().SetCurrentMission(Get<MissionDatabase>().GetMission(missionId));
            // Three NextEvents, with two extra frames before the last one, take the flow from the
            // chosen mission through the screens into the level.
            Flow(new NextEvent());
            Flow(new NextEvent());
            EngineLoop.Step(2);
            Flow(new NextEvent());
        }

        private IEnumerable<string> Sent(string prefix = "")
        {
            // Substring(12) drops the 12-character "[Analytics] " tag, so "[Analytics]
            // screen_visit screen=Game" comes back as "screen_visit screen=Game"; a prefix such as
            // "FTUE" keeps only events starting with it.
            return logs.Where(l => l.StartsWith("[Analytics] " + prefix)).Select(l => l.Substring(12));
        }

        private static void Click(string name)
        {
            // Invoking onClick directly runs the listeners without Button's active and
            // interactable check; the two frames after it let the click's effects run.
            EngineLoop.Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.Step(2);
        }

        [Fact]
        public void PlayingAMissionSendsItsScreenStartCheckpointSolutionAndWinEvents()
        {
            // The tracker must exist before the mission is entered, or it misses the first screen
            // visit and the level start.
            Get<AnalyticsTrackerService>();
            Enter("Dubai_01");
            Get<GlobalEvents>().Invoke(new CheckpointActivatedEvent(null));
            Get<GlobalEvents>().Invoke(new SolutionSelectionController.SolutionUsedEvent());
            Get<GameService>().Win();

            // Only the event names are compared, in order, with any secondary_objective_completed
            // events left out.
            Assert.Equal(new[] { "screen_visit", "level_start", "screen_visit", "checkpoint_complete", "solution_used", "level_complete" },
                Sent().Select(e => e.Split(' ')[0]).Where(e => e != "secondary_objective_completed"));
            Assert.Contains("level_start missionIdentifier=Dubai_01 isReplay=False", Sent());
            Assert.Contains("screen_visit screen=Game", Sent());
        }

        [Fact]
        public void AFunnelStepIsSentOnceAndNotAgainInALaterRun()
        {
            Get<AnalyticsFirstTimeUserFunnelTrackerService>();
            Enter("Dubai_01");
            Get<GlobalEvents>().Invoke(new PerformCommandEvent(null, null));
            Get<GlobalEvents>().Invoke(new PerformCommandEvent(null, null));
            // Two commands yield only one interaction step, and each funnel line ends in "
            // (pushed)".
            Assert.Equal(new[] { "FTUE_first_level_start (pushed)", "FTUE_first_level_interaction (pushed)" }, Sent("FTUE"));

            // In the second run on the same folder, the start and interaction steps are already
            // stored, so only the completion is sent.
            Restart();
            Get<AnalyticsFirstTimeUserFunnelTrackerService>();
            Enter("Dubai_01");
            Get<GlobalEvents>().Invoke(new PerformCommandEvent(null, null));
            Get<GameService>().Win();
            Assert.Equal(new[] { "FTUE_first_level_completed (pushed)" }, Sent("FTUE"));
        }

        [Fact]
        public void TheAdTimerMakesAnAdAvailableAfterEachWaitAndTheSchedulerIsToldOfEachStart()
        {
            // The scheduler is created before the ad timer, so it hears the timer's first start.
            Get<LocalNotificationScheduler>();
            AdTimerService adTimer = Get<AdTimerService>();
            var available = new List<string>();
            adTimer.AdsAvailableEvent += (ads, waited) => available.Add(ads + " after " + waited);

            EngineLoop.Step(299);
            Assert.Empty(available);
            Assert.Equal(AdTimerService.SECONDS_BETWEEN_ADS - 299, adTimer.RemainingSecondsToWait);
            // After 600 one-second frames in all, two ads have become available, each after a
            // 300-second wait. The scheduler has heard three starts: the first one and one after
            // each wait.
            EngineLoop.Step(301);
            Assert.Equal(new[] { "1 after 300", "2 after 300" }, available);
            Assert.Equal(3, logs.Count(l => l == "[Notifications] Timer reminder in 300 seconds"));
        }

        [Fact]
        public void TheSettingsScreensShopButtonLeadsToTheStoreAndTheRestoreAndPurchaseButtonsStayHidden()
        {
            Flow(new GoToSettingsEvent());
            // The restore and purchase buttons are not in the scene at all; the shop button then
            // leads to the store, and each screen visit is sent once.
            Assert.Null(EngineLoop.Find("RestorePurchasesButton"));
            Assert.Null(EngineLoop.Find("PurchaseButton"));
            Click("ShopButton");
            Assert.Equal(new[] { "screen_visit screen=Settings", "screen_visit screen=Store" }, Sent());
        }

        [Fact]
        public void AfterEnoughPlayWinningAMissionThatAsksForAReviewShowsThePopupAndYesOpensTheStorePage()
        {
            // 600 one-second frames of play come first, so enough play time has passed for the
            // review to be asked.
            EngineLoop.Step(600);
            Enter("Dubai_02");
            Get<GameService>().Win();
            EngineLoop.Step();
            Click("YesButton");

            Assert.Contains("OpenURL: market://details?id=" + Application.identifier, logs);
            Assert.True(Get<RateAppService>().HasAppBeenRated);
            // Yes makes player_reviewed_the_game the last analytics event sent, and the result
            // screen stays open.
            Assert.Equal(new[] { "player_reviewed_the_game" }, Sent().SkipWhile(e => !e.StartsWith("player")));
            Assert.NotNull(EngineLoop.Find("ResultScreen(Clone)"));
        }

        [Fact]
        public void TheReviewIsNotAskedTooEarlyNorForAMissionThatDoesNotAskNorAgainAfterNo()
        {
            RateAppService rateApp = Get<RateAppService>();
            // The popup cannot show before any play. Dubai_01 does not ask, and Dubai_02 asks; No
            // declines without rating and keeps the popup from showing again, even after a restart
            // on the same folder.
            Assert.False(rateApp.CanShowRatePopup);
            EngineLoop.Step(600);
            Enter("Dubai_01");
            Get<GameService>().Win();
            EngineLoop.Step();
            Assert.Null(EngineLoop.Find("ReviewPopup"));

            Get<GlobalEvents>().Invoke(new GoToChapterSelectEvent());
            EngineLoop.Step();
            Enter("Dubai_02");
            Get<GameService>().Win();
            EngineLoop.Step();
            Click("NoButton");
            Assert.False(rateApp.HasAppBeenRated);
            Assert.False(rateApp.CanShowRatePopup);

            Restart();
            EngineLoop.Step(600);
            Enter("Dubai_02");
            Get<GameService>().Win();
            EngineLoop.Step();
            Assert.Null(EngineLoop.Find("ReviewPopup"));
        }
    }
}
