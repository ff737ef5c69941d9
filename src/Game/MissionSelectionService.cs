using Fenralor.Utils.Data;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Services;

namespace Game
{
	/// <summary>
	/// The mission the player has chosen to play. The choice is saved (packet
	/// "LastSelectedMissionID"), so it is still selected after a restart; with none saved it is the
	/// first mission.
	/// </summary>
	public class MissionSelectionService : IService, IMissionSelector
	{
		private const string SAVE_PACKET = "LastSelectedMissionID";

		private readonly MissionDatabase missionDatabase;
		private readonly LocalDataManager localDataManager;
		private readonly DataPacket saveData;

		public IMissionData CurrentMission { get; private set; }

		public event MissionSelectedHandler OnMissionSelected = delegate { };

		public MissionSelectionService(MissionDatabase missionDatabase, LocalDataManager localDataManager)
		{
			this.missionDatabase = missionDatabase;
			this.localDataManager = localDataManager;
			saveData = localDataManager.GetDataPacket(SAVE_PACKET);
			CurrentMission = missionDatabase.GetMission(saveData.GetString("id")) ?? missionDatabase.GetMissions()[0];
		}

		public bool IsFirstMission(IMissionData missionData)
		{
			return missionData != null && missionData.MissionIdentifier == missionDatabase.GetMissions()[0].MissionIdentifier;
		}

		public void SetCurrentMission(IMissionData missionData)
		{
			IMissionData previous = CurrentMission;
			CurrentMission = missionData;
			saveData.Set("id", missionData.MissionIdentifier);
			localDataManager.Save(saveData);
			OnMissionSelected(previous, missionData);
		}

		/// <summary>
		/// Selects the mission after the current one in its chapter; false, changing nothing, when
		/// the current one is the chapter's last.
		/// </summary>
		public bool SetNextMission()
		{
			var missions = missionDatabase.GetMissions();
			int index = missions.FindIndex(m => m.MissionIdentifier == CurrentMission.MissionIdentifier);
			if (index < 0 || index + 1 >= missions.Count || missions[index + 1].Chapter != missions[index].Chapter)
			{
				return false;
			}
			SetCurrentMission(missions[index + 1]);
			return true;
		}

		public void ForceReset()
		{
			SetCurrentMission(missionDatabase.GetMissions()[0]);
		}
	}
}
