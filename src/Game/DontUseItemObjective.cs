/*
 * Counts how many items the player uses during a mission, and at victory marks the objective met
 * only if none were used. Each ItemUsedEvent adds one to CurrentValue. Reaching a checkpoint saves
 * the count. A retry restores that saved count, or resets it to zero when the player holds no
 * checkpoints. The four event subscriptions exist only between StartTracking and StopTracking.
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
	public class ItemUsedEvent: IEvent
	{
		
	}

	public class DontUseItemObjective: Objective
	{
		private float lastProgress = 0f;

		protected override void StartTracking()
		{
			eventChannel.Subscribe<ItemUsedEvent>(OnItemUsed);
			eventChannel.Subscribe<VictoryEvent>(OnVictory);
			eventChannel.Subscribe<RetryEvent>(OnRetryEvent);
			eventChannel.Subscribe<CheckpointActivatedEvent>(OnCheckpointReached);
		}

		protected override void StopTracking()
		{
			eventChannel.Unsubscribe<ItemUsedEvent>(OnItemUsed);
			eventChannel.Unsubscribe<VictoryEvent>(OnVictory);
			eventChannel.Unsubscribe<RetryEvent>(OnRetryEvent);
			eventChannel.Unsubscribe<CheckpointActivatedEvent>(OnCheckpointReached);
		}

		private void OnCheckpointReached(CheckpointActivatedEvent evt)
		{
			this.lastProgress = CurrentValue;
		}

		private void OnRetryEvent(RetryEvent evt)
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

		private void OnVictory(VictoryEvent evt)
		{
			// The or-assignment never clears an objective that is already completed. With one item
			// used, CurrentValue is 1, the test is false and Completed keeps its old value.
			Completed |= CurrentValue < 1.0f;
		}

		private void OnItemUsed(ItemUsedEvent evt)
		{
			CurrentValue += 1f;
		}
	}
}
