/*
 * Tests how a mission is played from start to finish: starting it, sending move and item events,
 * winning, and then checking its objectives, unlocks, retries and saved progress. Every test
 * starts from a cleaned engine whose storage folder is a fresh temp directory for that test
 * instance. Restart cleans memory again but keeps that folder, so a test can save progress,
 * restart and check what is read back. Start, Act and Play put the game services through the order
 * a real run uses: objectives first, then selection, start, one frame, events and the win. The
 * "Engine" collection keeps these tests from running in parallel with other tests that share the
 * same global engine state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class MissionTests : IDisposable
	{
		private readonly string dataPath = Path.Combine(Path.GetTempPath(), "mission-tests-" + Guid.NewGuid().ToString("N"));

		public MissionTests()
		{
			// Restart runs first so each test begins with empty services pointed at its own
			// folder. The builders are registered after it and cover every scene these tests load,
			// including the menu scene that Quit goes to.
			Restart();
			foreach (string scene in new[] { "Dubai_01", "Dubai_02", "Afghanistan_01", "Orlando_01", "ISS_01", GameService.MENU_SCENE })
			{
				// Since C# 5 a foreach variable is fresh on each pass, so each builder makes a
				// GameObject named after its own scene.
				SceneManager.RegisterSceneBuilder(scene, () => new GameObject(scene));
			}
		}

		public void Dispose()
		{
			// The path set by Restart is cleared before its folder is deleted.
			Application.persistentDataPath = null;
			// The folder exists only if something was saved, so it is checked before the recursive
			// delete.
			if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		}

		/// <summary>
		/// As a new run of the program: nothing in memory, the same storage folder.
		/// </summary>
		private void Restart()
		{
			Engine.Clean();
			Application.persistentDataPath = dataPath;
		}

		private static T Get<T>() where T : IService
		{
			return GlobalServiceLocator.Instance.Get<T>();
		}

		private static MissionDatabase.MissionData Mission(string id)
		{
			return Get<MissionDatabase>().GetMission(id);
		}

		private static T Objective<T>(string missionId) where T : Objective
		{
			// Single throws unless the mission's current objectives hold exactly one objective of
			// type T.
			return Get<MissionObjectiveService>().GetCollection(missionId).CurrentObjectives.OfType<T>().Single();
		}

		private static void Start(string missionId)
		{
			// Only the side effect is wanted: the objective service is obtained before the mission
			// is selected and started. The returned instance is dropped.
			Get<MissionObjectiveService>();
			Get<MissionSelectionService>().SetCurrentMission(Mission(missionId));
			Get<GameService>().StartMission(Get<MissionSelectionService>().CurrentMission, false);
			// The first test checks the active scene only after a stepped frame like this one.
			EngineLoop.Step();
		}

		private static void Act(int moves, int itemsUsed = 0)
		{
			// Each PerformCommandEvent counts as one move for the move-budget objective. Its
			// arguments are not needed for that.
			for (int i = 0; i < moves; i++) Get<GlobalEvents>().Invoke(new PerformCommandEvent(null, null));
			// Each ItemUsedEvent counts as one item use for the item objective.
			for (int i = 0; i < itemsUsed; i++) Get<GlobalEvents>().Invoke(new ItemUsedEvent());
		}

		private static void Play(string missionId, int moves = 0, int itemsUsed = 0)
		{
			Start(missionId);
			Act(moves, itemsUsed);
			Get<GameService>().Win();
			// the result screen the app flow goes on to lets the objectives judge the run
			Get<GlobalEvents>().Invoke(new VictoryEvent());
		}

		[Fact]
		public void TheSelectedMissionStartsFromTheFlowLoadsItsSceneAndWinningItUnlocksTheNext()
		{
			var started = new List<string>();
			Get<MissionActivatorService>().OnMissionStartedEvent += (m, retry) => started.Add(m.MissionIdentifier);
			var unlocked = Get<MissionUnlockedService>();
			Assert.True(Get<FirstTimeUserService>().IsFirstTimeUser);
			Assert.False(unlocked.IsPreviousMissionUnlocked(Mission("Dubai_02")));

			StateMachineData data = ScriptableObject.CreateInstance<StateMachineData>();
			// Builds a two-state flow. Loading runs StartMissionAction, and Victory runs
			// VictoryAction. A link rule moves from Loading to Victory when a NextEvent arrives on
			// the flow's channel.
			JsonUtility.FromJsonOverwrite("{\"states\":[{\"name\":\"Loading\",\"actions\":[{\"$type\":\"Game.StartMissionAction\"}]},"
				+ "{\"name\":\"Victory\",\"actions\":[{\"$type\":\"Game.VictoryAction\"}]}],\"links\":[{\"from\":\"Loading\",\"to\":\"Victory\","
				+ "\"rules\":[{\"$type\":\"Fenralor.Utils.Flow.FlowEventRule\",\"eventType\":\"Fenralor.Utils.NextEvent\"}]}]}", data);
			// The flow gets the global locator and an injector over it, so its actions reach the
			// same services the test queries.
			var flow = new LayerActivator(data, GlobalServiceLocator.Instance, new DependencyInjector(GlobalServiceLocator.Instance));
			Get<MissionObjectiveService>();
			Get<MissionSelectionService>().SetCurrentMission(Mission("Dubai_01"));
			flow.Activate();
			flow.UpdateLinks(true);
			EngineLoop.Step();

			Assert.Equal("Dubai_01", SceneManager.GetActiveScene().name);
			Assert.Equal(new[] { "Dubai_01" }, started);
			Assert.False(Get<MissionTrackerService>().IsReplay);

			// The NextEvent only satisfies the link rule. The move to Victory happens when
			// UpdateLinks checks the links again.
			Engine.Channel(flow).Invoke(new NextEvent());
			flow.UpdateLinks(true);
			Get<GlobalEvents>().Invoke(new VictoryEvent());

			Assert.True(unlocked.IsMissionCompleted(Mission("Dubai_01")));
			Assert.True(unlocked.IsPreviousMissionUnlocked(Mission("Dubai_02")));
			Assert.False(Get<FirstTimeUserService>().IsFirstTimeUser);
			// Returns true here because Dubai_02 is now unlocked in the same chapter. After the
			// chapter's last mission it returns false, as a later test shows.
			Assert.True(Get<MissionSelectionService>().SetNextMission());
			Assert.Equal("Dubai_02", Get<MissionSelectionService>().CurrentMission.MissionIdentifier);

			// Quitting loads the menu scene on the next frame and leaves no active mission.
			Get<GameService>().Quit(false);
			EngineLoop.Step();
			Assert.Equal(GameService.MENU_SCENE, SceneManager.GetActiveScene().name);
			Assert.Null(Get<MissionActivatorService>().ActiveMission);
		}

		[Fact]
		public void AWinCompletesTheMoveBudgetAndItemObjectivesAsTheRunDecidesAndTheFlowAwardsThem()
		{
			FlowLayerStack stack = Engine.AppFlow();
			EngineLoop.Step();
			// Obtained only so the award service exists before the runs. Objectives are counted in
			// chapter progression only once it awards them.
			Get<ObjectiveAwardService>();

			// 22 moves goes over the budget and one item is used, so only the completion objective
			// passes.
			Play("Dubai_02", moves: 22, itemsUsed: 1);
			Assert.True(Objective<CompleteMissionObjective>("Dubai_02").Completed);
			Assert.False(Objective<UseLessMovesObjective>("Dubai_02").Completed);
			Assert.False(Objective<DontUseItemObjective>("Dubai_02").Completed);

			// A new run counts from zero; one move over the budget of 20 still passes.
			Play("Dubai_02", moves: 21);
			Assert.True(Objective<UseLessMovesObjective>("Dubai_02").Completed);
			Assert.True(Objective<DontUseItemObjective>("Dubai_02").Completed);
			// All three Dubai_02 objectives are now completed, yet progression still reads 0 of
			// the chapter's 5 until the flow moves on and they are awarded.
			var progression = Get<MissionUnlockedService>().GetObjectiveProgression(MissionChapter.Dubai);
			Assert.Equal("0/5", progression.completedObjectives + "/" + progression.totalObjectives);

			Engine.Channel(stack.Activator).Invoke(new NextEvent());
			EngineLoop.Step();
			// After NextEvent on the app flow and one frame, the three Dubai_02 objectives count
			// toward the chapter.
			Assert.Equal("3", Get<MissionUnlockedService>().GetObjectiveProgression(MissionChapter.Dubai).completedObjectives);
		}

		[Fact]
		public void ARetryGoesBackToTheCountsAtTheLastCheckpointOrToZeroWithoutOne()
		{
			Start("Dubai_02");
			Act(moves: 3, itemsUsed: 1);
			// The checkpoint is reached after 3 moves and 1 item.
			Get<GlobalEvents>().Invoke(new CheckpointActivatedEvent(null));
			// Adding an entry to the player's list is what gives the retry a checkpoint to return
			// to.
			Get<Player>().Checkpoints.Add(null);
			Act(moves: 4, itemsUsed: 1);

			Get<ReplayService>().Replay();
			EngineLoop.Step();
			Assert.True(Get<ReplayService>().IsReplay);
			// The counts return to the checkpoint's 3 moves and 1 item, not the 7 and 2 reached
			// before the retry.
			Assert.Equal(3f, Objective<UseLessMovesObjective>("Dubai_02").CurrentValue);
			Assert.Equal(1f, Objective<DontUseItemObjective>("Dubai_02").CurrentValue);

			// With the checkpoint list cleared, the next retry falls back to zero for both counts.
			Get<Player>().ResetCheckpoint();
			Get<ReplayService>().Replay();
			Assert.Equal(0f, Objective<UseLessMovesObjective>("Dubai_02").CurrentValue);
			Assert.Equal(0f, Objective<DontUseItemObjective>("Dubai_02").CurrentValue);
		}

		[Fact]
		public void MissionsAndChaptersOpenInOrderAcrossChapters()
		{
			var unlocked = Get<MissionUnlockedService>();
			Play("Dubai_01");
			Assert.False(unlocked.IsChapterUnlocked(MissionChapter.Afghanistan));
			Assert.Same(Mission("Dubai_02"), unlocked.GetLastUnlockedMissionForChapter(MissionChapter.Dubai));

			Play("Dubai_02");
			// No next mission within Dubai remains, so the selection stays put even though
			// Afghanistan is now open.
			Assert.False(Get<MissionSelectionService>().SetNextMission());
			Assert.Equal(MissionChapter.Afghanistan, unlocked.GetLastUnlockedChapter());
			Assert.True(unlocked.IsFirstMissionOfUnlockedChapter(Mission("Afghanistan_01")));
			Assert.False(unlocked.IsChapterUnlocked(MissionChapter.Orlando));
			Assert.Null(unlocked.GetLastUnlockedMissionForChapter(MissionChapter.Orlando));

			Play("Afghanistan_01");
			Assert.True(Objective<CompleteSecondChapterObjective>("Afghanistan_01").Completed);
			Assert.True(unlocked.IsChapterUnlocked(MissionChapter.Orlando));
			Assert.False(unlocked.IsChapterUnlocked(MissionChapter.ISS));
		}

		[Fact]
		public void SavedProgressIsReadBackAfterARestartAndAResetClearsIt()
		{
			// 30 moves fails the move objective, which must still read as failed after the
			// restart.
			Play("Dubai_01", moves: 30);
			Play("Dubai_02");
			Restart();

			Assert.True(Get<MissionUnlockedService>().IsMissionCompleted(Mission("Dubai_01")));
			Assert.False(Objective<UseLessMovesObjective>("Dubai_01").Completed);
			// The restored selection is the next mission after the last completed one.
			Assert.Equal("Dubai_02", Get<MissionSelectionService>().CurrentMission.MissionIdentifier);

			// The app flow's settings screen: its reset button, then Yes in the popup it opens.
			FlowLayerStack stack = Engine.AppFlow();
			EngineLoop.Step();
			Engine.Channel(stack.Activator).Invoke(new GoToSettingsEvent());
			EngineLoop.Step(2);
			EngineLoop.Find("ResetProgressButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			EngineLoop.Step();
			EngineLoop.Find("YesButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			EngineLoop.Step();
			// The reset's effect is checked only after a restart, so it must reach storage and not
			// just memory.
			Restart();

			Assert.False(Get<MissionUnlockedService>().IsMissionCompleted(Mission("Dubai_01")));
			Assert.Equal("Dubai_01", Get<MissionSelectionService>().CurrentMission.MissionIdentifier);
			Play("Dubai_01", moves: 30);
			Assert.True(Get<MissionUnlockedService>().IsMissionCompleted(Mission("Dubai_01")));
		}

		[Fact]
		public void ASaveFileChangedOutsideTheGameIsRejected()
		{
			Play("Dubai_01", moves: 30);
			// One win leaves exactly one file in the folder. Single fails otherwise.
			string file = Directory.GetFiles(dataPath).Single();
			// Only the completion flags are edited. After the restart even the untouched mission
			// completion reads false, so the whole edited file is rejected.
			File.WriteAllText(file, File.ReadAllText(file).Replace("\"completed\":false", "\"completed\":true"));
			Restart();

			Assert.False(Objective<UseLessMovesObjective>("Dubai_01").Completed);
			Assert.False(Get<MissionUnlockedService>().IsMissionCompleted(Mission("Dubai_01")));
		}
	}
}
