using Fenralor.Utils;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;

namespace Game
{
	/// <summary>
	/// Counts collected items (ItemCollectedEvent); a win with at least TargetValue collected
	/// completes it. A retry goes back to the count at the last checkpoint, or zero without one.
	/// </summary>
	public class CollectItemObjective : Objective
	{
		private float lastProgress;

		protected override void StartTracking()
		{
			eventChannel.Subscribe<ItemCollectedEvent>(OnItemCollected);
			eventChannel.Subscribe<VictoryEvent>(OnVictory);
			eventChannel.Subscribe<RetryEvent>(OnRetry);
			eventChannel.Subscribe<CheckpointActivatedEvent>(OnCheckpointReached);
		}

		protected override void StopTracking()
		{
			eventChannel.Unsubscribe<ItemCollectedEvent>(OnItemCollected);
			eventChannel.Unsubscribe<VictoryEvent>(OnVictory);
			eventChannel.Unsubscribe<RetryEvent>(OnRetry);
			eventChannel.Unsubscribe<CheckpointActivatedEvent>(OnCheckpointReached);
		}

		private void OnItemCollected(ItemCollectedEvent evt)
		{
			CurrentValue += 1f;
		}

		private void OnVictory(VictoryEvent evt)
		{
			Completed |= CurrentValue >= TargetValue;
		}

		private void OnRetry(RetryEvent evt)
		{
			var player = GlobalServiceLocator.Instance.Get<Player>();
			CurrentValue = player != null && player.Checkpoints.Count > 0 ? lastProgress : 0f;
		}

		private void OnCheckpointReached(CheckpointActivatedEvent evt)
		{
			lastProgress = CurrentValue;
		}
	}
}
