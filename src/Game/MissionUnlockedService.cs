using System.Linq;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Services;

namespace Game
{
	/// <summary>
	/// Which missions can be played, read from the missions' objectives: in the database's order
	/// (chapter after chapter) the first mission is open, and each further one opens when the mission
	/// before it has its CompleteMissionObjective completed. A chapter is open when its first mission
	/// is.
	/// </summary>
	public class MissionUnlockedService : IService
	{
		/// <summary>
		/// Objectives awarded so far and objectives in all, as shown ("7/12").
		/// </summary>
		public class Data
		{
			public readonly string completedObjectives;
			public readonly string totalObjectives;

			public Data(int completed, int total)
			{
				completedObjectives = completed.ToString();
				totalObjectives = total.ToString();
			}
		}

		private readonly MissionDatabase missionDatabase;
		private readonly MissionObjectiveService missionObjectiveService;

		public MissionUnlockedService(MissionDatabase missionDatabase, MissionObjectiveService missionObjectiveService)
		{
			this.missionDatabase = missionDatabase;
			this.missionObjectiveService = missionObjectiveService;
		}

		public bool IsMissionCompleted(IMissionData missionData)
		{
			return missionObjectiveService.GetCollection(missionData.MissionIdentifier).CurrentObjectives
				.Any(o => o is CompleteMissionObjective && o.Completed);
		}

		/// <summary>
		/// Whether the mission before this one in play order is completed, which opens this one.
		/// </summary>
		public bool IsPreviousMissionUnlocked(MissionDatabase.MissionData missionData)
		{
			var missions = missionDatabase.GetMissions();
			int index = missions.FindIndex(m => m.MissionIdentifier == missionData.MissionIdentifier);
			return index > 0 && IsMissionCompleted(missions[index - 1]);
		}

		public bool IsChapterUnlocked(MissionChapter chapter)
		{
			var first = missionDatabase.GetMissions(chapter).FirstOrDefault();
			return first != null && IsUnlocked(first);
		}

		public MissionChapter GetLastUnlockedChapter()
		{
			return missionDatabase.GetMissions().Last(IsUnlocked).Chapter;
		}

		/// <summary>
		/// Null when no mission of the chapter is open.
		/// </summary>
		public MissionDatabase.MissionData GetLastUnlockedMissionForChapter(MissionChapter chapter)
		{
			return missionDatabase.GetMissions(chapter).LastOrDefault(IsUnlocked);
		}

		public Data GetObjectiveProgression(MissionChapter chapter)
		{
			var objectives = missionDatabase.GetMissions(chapter)
				.SelectMany(m => missionObjectiveService.GetCollection(m.MissionIdentifier).CurrentObjectives).ToList();
			return new Data(objectives.Count(o => o.Awarded), objectives.Count);
		}

		/// <summary>
		/// Whether the mission opens its chapter; false for null.
		/// </summary>
		public bool IsFirstMission(IMissionData missionData)
		{
			var mission = missionData == null ? null : missionDatabase.GetMission(missionData.MissionIdentifier);
			return mission != null && missionDatabase.GetMissions(mission.Chapter)[0] == mission;
		}

		public bool IsFirstMissionOfUnlockedChapter(MissionDatabase.MissionData missionData)
		{
			return IsFirstMission(missionData) && IsChapterUnlocked(missionData.Chapter);
		}

		public bool IsLastMissionCompletedForChapter(MissionChapter chapter)
		{
			var last = missionDatabase.GetMissions(chapter).LastOrDefault();
			return last != null && IsMissionCompleted(last);
		}

		/// <summary>
		/// Open but not yet completed: the mission the player is up to.
		/// </summary>
		public bool IsLastUnlockedMission(MissionDatabase.MissionData missionData)
		{
			return IsUnlocked(missionData) && !IsMissionCompleted(missionData);
		}

		/// <summary>
		/// Nothing is kept here: the unlocks follow the objectives, which MissionObjectiveService.ForceReset
		/// clears.
		/// </summary>
		public void ForceReset()
		{
		}

		private bool IsUnlocked(MissionDatabase.MissionData missionData)
		{
			return missionDatabase.GetMissions()[0].MissionIdentifier == missionData.MissionIdentifier
				|| IsMissionCompleted(missionData) || IsPreviousMissionUnlocked(missionData);
		}
	}
}
