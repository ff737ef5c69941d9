using System.Linq;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;

namespace Game
{
	/// <summary>
	/// Completed by a win that leaves every mission of MissionChapter completed (the mission won
	/// counting as completed).
	/// </summary>
	public abstract class CompleteChapterBaseObjective : Objective
	{
		public abstract MissionChapter MissionChapter { get; }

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
			var locator = GlobalServiceLocator.Instance;
			var unlocked = locator.Get<MissionUnlockedService>();
			string won = locator.Get<MissionSelectionService>().CurrentMission.MissionIdentifier;
			Completed |= locator.Get<MissionDatabase>().GetMissions(MissionChapter)
				.All(m => m.MissionIdentifier == won || unlocked.IsMissionCompleted(m));
		}
	}
}
