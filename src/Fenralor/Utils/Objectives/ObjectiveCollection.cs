/*
 * The constructor asks the scheduler for the first objectives before reading the saved flags, and
 * it restores those flags by list position. Because of this, the scheduler must hand objectives
 * out in the same order on every run. Each objective receives this collection in Setup. The
 * internal handlers raise the matching event, consult the scheduler and save. The tracking flag
 * decides whether newly created objectives start tracking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Data;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.Tracking;
using UnityEngine;

namespace Fenralor.Utils.Objectives
{
	/// <summary>
	/// The objectives a scheduler hands out, saved in the data packet named by the identifier: under
	/// "data", one container per objective (in order) with "completed" and "arwarded", the keys that
	/// RemoteStorageDataPacketFilter merges. Completing or awarding an objective saves.
	/// </summary>
	public class ObjectiveCollection : IObjectiveCollection
	{
		private readonly string identifier;
		private readonly LocalDataManager localDataManager;
		private readonly IEventDispatcher eventChannel;
		/// <summary>
		/// Save writes one container per entry in this order, and the constructor reads them back
		/// by the same index.
		/// </summary>
		private readonly List<Objective> objectives = new List<Objective>();
		/// <summary>
		/// Starts as false, so objectives created in the constructor stay untracked until
		/// ResumeTracking is called.
		/// </summary>
		private bool tracking;

		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscribers does not
		/// throw.
		/// </summary>
		public event Action<Objective> ObjectiveCompletedEvent = delegate { };
		public event Action<Objective> ObjectiveClaimedEvent = delegate { };
		public event Action<Objective> ObjectiveCreatedEvent = delegate { };
		public event Action<Objective, float> ObjectiveProgressEvent = delegate { };

		public IEnumerable<Objective> CurrentObjectives { get { return objectives; } }
		public IObjectiveScheduler CurrentScheduler { get; private set; }

		public ObjectiveCollection(string identifier, IObjectiveScheduler scheduler, LocalDataManager localDataManager, IEventDispatcher eventChannel)
		{
			this.identifier = identifier;
			this.localDataManager = localDataManager;
			this.eventChannel = eventChannel;
			CurrentScheduler = scheduler;
			AddNextObjectives();

			DataContainer[] saved = localDataManager.GetDataPacket(identifier).GetDataContainerArray("data");
			// Restores up to the shorter of the two lengths. With 2 saved containers and 3
			// objectives, the third keeps its fresh state; a missing array restores nothing.
			for (int i = 0; saved != null && i < saved.Length && i < objectives.Count; i++)
			{
				objectives[i].Restore(saved[i].GetBool("completed"), saved[i].GetBool("arwarded"));
			}
		}

		public void ForceReset()
		{
			// Remembered so that tracking is turned back on only if it was on before the reset.
			bool wasTracking = tracking;
			StopTracking();
			CurrentScheduler.ForceReset();
			// Only the flags are cleared; the list keeps its objectives and no new ones are
			// requested.
			foreach (Objective objective in objectives)
			{
				objective.Restore(false, false);
			}
			if (wasTracking) ResumeTracking();
			Save();
		}

		public void StopTracking()
		{
			if (!tracking) return;
			tracking = false;
			foreach (Objective objective in objectives) objective.Track(false);
		}

		public void ResumeTracking()
		{
			if (tracking) return;
			tracking = true;
			foreach (Objective objective in objectives) objective.Track(true);
		}

		/// <summary>
		/// A new run: every value back to zero and tracking started again; completions are kept.
		/// </summary>
		public void Restart()
		{
			// Tracking is on after this call, even if it was off before.
			StopTracking();
			foreach (Objective objective in objectives) objective.ClearValue();
			ResumeTracking();
		}

		public void Save()
		{
			DataPacket packet = localDataManager.GetDataPacket(identifier);
			packet.Set("data", objectives.Select(o =>
			{
				var container = new DataContainer();
				container.Set("completed", o.Completed);
				container.Set("arwarded", o.Awarded);
				return container;
			}).ToArray());
			localDataManager.Save(packet);
		}

		internal void OnProgress(Objective objective)
		{
			ObjectiveProgressEvent(objective, objective.Progress);
		}

		internal void OnCompleted(Objective objective)
		{
			ObjectiveCompletedEvent(objective);
			// The event fires before the scheduler sees the completion. A true result adds
			// whatever GetNextObjectives now returns, and the save below covers those too.
			if (CurrentScheduler.OnObjectiveCompleted(objective))
			{
				AddNextObjectives();
			}
			Save();
		}

		internal void OnClaimed(Objective objective)
		{
			CurrentScheduler.OnObjectiveClaimed(objective);
			ObjectiveClaimedEvent(objective);
			Save();
		}

		private void AddNextObjectives()
		{
			// A fresh, empty claimed-id list is passed, so the scheduler filters only by the
			// current objectives.
			foreach (ObjectiveSpecification specification in CurrentScheduler.GetNextObjectives(objectives, new List<int>()))
			{
				// The specification's type needs a public parameterless constructor and must
				// derive from Objective; otherwise creation or the cast throws.
				var objective = (Objective)System.Activator.CreateInstance(specification.Type);
				objective.Setup(specification, eventChannel, this);
				objectives.Add(objective);
				ObjectiveCreatedEvent(objective);
				if (tracking) objective.Track(true);
			}
		}
	}
}
