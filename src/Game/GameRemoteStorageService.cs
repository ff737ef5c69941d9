/*
 * Keeps the local save and the cloud save in step. At construction, the cloud packets pass through
 * a filter into the local data manager. After that, every local save pushes a fixed selection of
 * packets back to the cloud.
 */
using System.Collections.Generic;
using Fenralor.Utils.Data;
using Fenralor.Utils.Services;
using Debug = UnityEngine.Debug;

namespace Game {
    public class GameRemoteStorageService : IService {
        private readonly SteamService steamService;
        private readonly SteamRemoteStorageService steamRemoteStorageService;
        private readonly MissionDatabase missionDatabase;
        private readonly LocalDataManager localDataManager;


        public GameRemoteStorageService(
            SteamService steamService, 
            SteamRemoteStorageService steamRemoteStorageService,
            MissionDatabase missionDatabase,
            LocalDataManager localDataManager) { 
    
            // The platform service is initialised if needed, before the cloud is read further
            // down.
            if (!steamService.SteamInitialized) {
                steamService.Init();
            }

            this.missionDatabase = missionDatabase;
            this.localDataManager = localDataManager;
            this.steamRemoteStorageService = steamRemoteStorageService;

            // From here on, every local save triggers Save, which writes the packet selection to
            // the cloud.
            localDataManager.OnLocalDataSaved += OnLocalDataSaved;

            // The cloud copy is merged into the local save when the service starts.
            Load(new List<IDataPacketFilter> { new RemoteStorageDataPacketFilter() });
        }
 
        /// <summary>
        /// Filters run in list order, each working on the previous one's output; with no filters,
        /// every cloud packet is applied. Each remaining packet updates the local store, and the
        /// store is saved once at the end.
        /// </summary>
        public void Load( List <IDataPacketFilter> dataPackFilters = null) {
            var steamCloudDataPackets = steamRemoteStorageService.LoadCloudSaveData();
			
			if (dataPackFilters != null) {
				for (int i = 0; i < dataPackFilters.Count; i++) {
					steamCloudDataPackets = dataPackFilters[i].Filter(steamCloudDataPackets);
				}
			}
			
            for (int i = 0; i < steamCloudDataPackets.Count; i++) {
                localDataManager.UpdateDataPacket(steamCloudDataPackets[i], true);
            }

            localDataManager.Save();
        }

        public void Save() {
            var dataPacketList = GetPacketsToSave();
            steamRemoteStorageService.SaveToCloud(dataPacketList);
        }

        /// <summary>
        /// Adds one packet per mission in the database exactly as returned. The three named packets
        /// are added only when they are present.
        /// </summary>
        public List<DataPacket> GetPacketsToSave() {
            var dataPacketList = new List<DataPacket>();

            var missionList = missionDatabase.GetMissions();

            for (int i = 0; i < missionList.Count; i++) {
                var missionDataPacket = localDataManager.GetDataPacket(missionList[i].MissionIdentifier, true);
                dataPacketList.Add(missionDataPacket);
            }
			
            var missionSaveDataPacket = localDataManager.GetDataPacket("MissionSaveData", false);
            if (missionSaveDataPacket != null) {
                dataPacketList.Add(missionSaveDataPacket);
            }

            var chapterSaveDataPacket = localDataManager.GetDataPacket("ChapterSaveData", true);
            if (chapterSaveDataPacket != null) {
                dataPacketList.Add(chapterSaveDataPacket);
            }

            var lastSelectedMission = localDataManager.GetDataPacket("LastSelectedMissionID", true);
            if (lastSelectedMission != null) {
                dataPacketList.Add(lastSelectedMission);
            }

            return dataPacketList;
        }

        private void OnLocalDataSaved() {
            Save();
        }
    }
}
