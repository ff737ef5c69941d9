/*
 * Counts the moves the player makes during a mission and, at victory, marks the objective met when
 * the count stays within TargetValue. Each PerformCommandEvent adds one to CurrentValue. Reaching
 * a checkpoint saves the count. A retry restores the saved count, or zeroes it when the player
 * holds no checkpoints.
 */
using System;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class UseLessMovesObjective: Objective
	{
		private float lastProgress = 0f;

		public float LastProgress { get { return lastProgress; } }
		public int TotalStepsAllowed { get { return Mathf.RoundToInt(TargetValue); } }
		/// <summary>
		/// Example: with a target of 10, 7 moves leave 3; 12 moves give 0 instead of -2.
		/// </summary>
		public int TotalStepsRemaining { get { return Mathf.Max(Mathf.RoundToInt(TargetValue - CurrentValue), 0); } }

		protected override void StartTracking()
		{
			eventChannel.Subscribe<PerformCommandEvent>(OnPlayerMoved);
			eventChannel.Subscribe<VictoryEvent>(OnVictory);
			eventChannel.Subscribe<RetryEvent>(OnRetry);
			eventChannel.Subscribe<CheckpointActivatedEvent>(OnCheckpointReached);

			// Both the count and the checkpoint snapshot start from zero each time tracking
			// begins, so a retry in a new run cannot restore an old run's value.
			CurrentValue = lastProgress= 0f;
		}

		protected override void StopTracking()
		{
			eventChannel.Unsubscribe<PerformCommandEvent>(OnPlayerMoved);
			eventChannel.Unsubscribe<VictoryEvent>(OnVictory);
			eventChannel.Unsubscribe<RetryEvent>(OnRetry);
			eventChannel.Unsubscribe<CheckpointActivatedEvent>(OnCheckpointReached);
		}

		private void OnRetry(RetryEvent evt)
		{
			var player = GlobalServiceLocator.Instance.Get<Player>();
			if(player != null && player.Checkpoints.Count > 0)
			{
				CurrentValue = lastProgress;
			}
			else
			{
				CurrentValue = 0f;
			}
		}

		private void OnCheckpointReached(CheckpointActivatedEvent evt)
		{
			this.lastProgress = CurrentValue;
		}

		private void OnVictory(VictoryEvent evt)
		{
			// One is subtracted before the comparison. Example: with a target of 10, a count of 11
			// gives 10 <= 10 and passes, while 12 gives 11 and fails. The or-assignment never
			// clears an earlier completion.
			Completed |= Mathf.RoundToInt(CurrentValue - 1) <= Mathf.RoundToInt(TargetValue);
		}

		private void OnPlayerMoved(PerformCommandEvent evt)
		{
			CurrentValue += 1;
		}
	}
}
