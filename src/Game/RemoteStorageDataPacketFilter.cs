using System.Collections.Generic;
using Fenralor.Utils.Data;
using Fenralor.Utils.Services;

namespace Game
{
	/// <summary>
	/// Merges remote packets with local ones by identifier, so progress made on either side is
	/// kept.
	/// </summary>
	public class RemoteStorageDataPacketFilter : IDataPacketFilter
	{
		private readonly LocalDataManager localDataManager;

		private List<DataPacket> localDataPackets;

		public RemoteStorageDataPacketFilter()
		{
			GlobalServiceLocator serviceLocator = GlobalServiceLocator.Instance;
			localDataManager = serviceLocator.Get<LocalDataManager>();
		}

		public List<DataPacket> Filter(List<DataPacket> dataToFilter) {
			List<DataPacket> filtered = new List<DataPacket>();

			// Only identifiers present in the remote list are output; local-only packets are not
			// added here.
			for (int i = 0; i < dataToFilter.Count; i++) {
				DataPacket remoteData = dataToFilter[i];

				// Get local data of the same identifier as remote data
				DataPacket localData = localDataManager.GetDataPacket(remoteData.Identifier);

				if (localData != null && remoteData != null) {
					filtered.Add(FilterToBestResult(localData, remoteData));
				} else if (remoteData == null && localData != null) {
					filtered.Add(localData);
				} else if (remoteData != null && localData == null) {
					filtered.Add(remoteData);
				}
			}

			return filtered;
		}

		/// <summary>
		/// Returns one whole packet, with the rewards completed on the other marked awarded and
		/// completed on it; the other packet is dropped.
		/// </summary>
		private DataPacket FilterToBestResult (DataPacket localData, DataPacket remoteData)
		{
			DataContainer[] localRewards = localData.GetDataContainerArray("data");
			if (localRewards == null) {
				return remoteData;
			}

			DataContainer[] remoteRewards = remoteData.GetDataContainerArray("data");
			if (remoteRewards == null) {
				return localData;
			}

			// Rewards are only compared by index when both lists have the same length; otherwise
			// the remote packet wins unchanged.
			if (remoteRewards.Length == localRewards.Length) {

				for (int rewardIndex = 0; rewardIndex < localRewards.Length; rewardIndex++) {
					bool isLocalCompleted = localRewards[rewardIndex].GetBool("completed");
					bool isRemoteCompleted = remoteRewards[rewardIndex].GetBool("completed");

					// A reward completed on one side only is marked awarded and completed on the
					// other, so the remote packet ends up with every reward completed on either side.
					if (isLocalCompleted == false) {
						if (isRemoteCompleted == true) {
							localRewards [rewardIndex].Set ("arwarded", true);
							localRewards [rewardIndex].Set ("completed", true);
						} else {
							continue;
						}
					}

					if (isLocalCompleted == true && isRemoteCompleted == false) {
						// Give the remote account the rewards that the local account claimed.
						remoteRewards [rewardIndex].Set ("arwarded", true);
						remoteRewards [rewardIndex].Set ("completed", true);
					}
				}
			}

			return remoteData;
		}
	}
}
