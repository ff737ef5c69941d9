/*
 * Keeps one objective collection per mission, built on first request and cached by mission
 * identifier, and re-raises each collection's completion and progress events as this service's own
 * events. It follows mission selection: the collection of the mission left behind stops tracking,
 * and the chosen one resumes. A start that is not a retry restarts that mission's collection.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.Data;
using Fenralor.Utils.Events;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;

namespace Game
{
	/// <summary>
	/// One objective collection per mission (saved in the packet named by the mission's identifier),
	/// made from the mission's objective list. Only the selected mission's collection tracks, and a
	/// new run of a mission (a start that is not a retry) counts from zero again.
	/// </summary>
	public class MissionObjectiveService : IService
	{
		private readonly MissionDatabase missionDatabase;
		private readonly MissionSelectionService missionSelectionService;
		private readonly LocalDataManager localDataManager;
		private readonly GlobalEvents globalEvents;
		/// <summary>
		/// Filled lazily by GetCollection and never emptied, so each mission keeps the same
		/// collection for the service's lifetime.
		/// </summary>
		private readonly Dictionary<string, ObjectiveCollection> collections = new Dictionary<string, ObjectiveCollection>();

		/// <summary>
		/// The empty default delegate lets the forwarding lambdas in GetCollection raise the event
		/// without a null check.
		/// </summary>
		public event Action<Objective> ObjectiveCompletedEvent = delegate { };
		public event Action<Objective, float> ObjectiveProgressEvent = delegate { };

		public MissionObjectiveService(MissionDatabase missionDatabase, MissionSelectionService missionSelectionService,
			GameService gameService, LocalDataManager localDataManager, GlobalEvents globalEvents)
		{
			this.missionDatabase = missionDatabase;
			this.missionSelectionService = missionSelectionService;
			this.localDataManager = localDataManager;
			this.globalEvents = globalEvents;

			missionSelectionService.OnMissionSelected += OnMissionSelected;
			gameService.OnMissionStartedEvent += OnMissionStarted;
			// The saved selection gets no OnMissionSelected call at startup, because
			// SetCurrentMission is the only place that raises it, so its tracking is resumed here.
			CurrentCollection.ResumeTracking();
		}

		public IObjectiveCollection CurrentCollection
		{
			get { return GetCollection(missionSelectionService.CurrentMission.MissionIdentifier); }
		}

		public IEnumerable<Objective> CurrentObjectives
		{
			get { return CurrentCollection.CurrentObjectives; }
		}

		public IObjectiveCollection GetCollection(string missionIdentifier)
		{
			ObjectiveCollection collection;
			if (!collections.TryGetValue(missionIdentifier, out collection))
			{
				var mission = missionDatabase.GetMission(missionIdentifier);
				// Each mission's objectives are numbered from its own hundred.
				var scheduler = new MissionObjectiveScheduler(mission.Objectives, missionDatabase.GetMissions().IndexOf(mission) * 100);
				collection = new ObjectiveCollection(missionIdentifier, scheduler, localDataManager, globalEvents);
				// The forwarding lambdas read this service's events when they run, so handlers
				// added later still hear from collections built earlier.
				collection.ObjectiveCompletedEvent += o => ObjectiveCompletedEvent(o);
				collection.ObjectiveProgressEvent += (o, progress) => ObjectiveProgressEvent(o, progress);
				collections[missionIdentifier] = collection;
			}
			return collection;
		}

		public void ForceReset()
		{
			foreach (var mission in missionDatabase.GetMissions())
			{
				GetCollection(mission.MissionIdentifier).ForceReset();
			}
		}

		private void OnMissionSelected(IMissionData previousMission, IMissionData newMission)
		{
			// A null previous mission (the first selection) has nothing to stop, and reselecting
			// the same mission leaves its tracking running.
			if (previousMission != null && previousMission.MissionIdentifier != newMission.MissionIdentifier)
			{
				GetCollection(previousMission.MissionIdentifier).StopTracking();
			}
			GetCollection(newMission.MissionIdentifier).ResumeTracking();
		}

		private void OnMissionStarted(IMissionData missionData, bool isRetry)
		{
			// A retry keeps the counts, since ReplayService has already rolled them back to the
			// last checkpoint.
			if (!isRetry)
			{
				// This makes sure the entry exists, because indexing the dictionary for a mission
				// not yet built would throw KeyNotFoundException.
				GetCollection(missionData.MissionIdentifier);
				collections[missionData.MissionIdentifier].Restart();
			}
		}
	}
}
