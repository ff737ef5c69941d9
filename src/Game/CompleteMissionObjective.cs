using Fenralor.Utils.Objectives;

namespace Game
{
	/// <summary>
	/// Completed by winning the mission; a completed one unlocks the next mission.
	/// </summary>
	public class CompleteMissionObjective : Objective
	{
		public void SetCompleted()
		{
			Completed = true;
		}

		protected override void StartTracking()
		{
			eventChannel.Subscribe<VictoryEvent>(OnVictory);
		}

		protected override void StopTracking()
		{
			eventChannel.Unsubscribe<VictoryEvent>(OnVictory);
		}

		private void OnVictory(VictoryEvent evt)
		{
			Completed = true;
		}
	}
}
