/*
 * Moves DataPackets to and from Steam Cloud as UTF-8 JSON files named by each packet's Identifier
 * plus ".dat". Each public operation first checks that cloud storage is enabled for both the app
 * and the account. Otherwise it does nothing, or returns an empty list. Loading either reads every
 * cloud file at once, or starts one async read per file and records its call handle in
 * fileHandles. Each completed read builds a packet and raises OnAsyncFileReadCompleted. Saving
 * also has blocking and async forms.
 */
using Fenralor.Utils.Data;
using Fenralor.Utils.Services;

using Steamworks;

using System;
using System.Collections.Generic;
using System.Text;

namespace Game
{
	public class SteamRemoteStorageService : IService
	{
		public delegate void AsyncFileReadCompletedHandler(DataPacket dataPacket, bool finalPacket);
		/// <summary>
		/// Starts with an empty delegate, so raising it needs no null check.
		/// </summary>
		public event AsyncFileReadCompletedHandler OnAsyncFileReadCompleted = delegate { };

		private CallResult<RemoteStorageFileWriteAsyncComplete_t> OnRemoteStorageFileWriteAsyncCompleteCallResult;
		private CallResult<RemoteStorageFileReadAsyncComplete_t> OnRemoteStorageFileReadAsyncCompleteCallResult;

		private const string DATA_EXTENSION = ".dat";

		/// <summary>
		/// Maps each pending async read's call handle to its file name, so the completion can name
		/// its packet. An entry is removed once its read is handled.
		/// </summary>
		private Dictionary<SteamAPICall_t, string> fileHandles = new Dictionary<SteamAPICall_t, string>();

		public SteamRemoteStorageService()
		{
			OnRemoteStorageFileWriteAsyncCompleteCallResult = CallResult<RemoteStorageFileWriteAsyncComplete_t>.Create(OnRemoteStorageFileWriteAsyncComplete);
			OnRemoteStorageFileReadAsyncCompleteCallResult = CallResult<RemoteStorageFileReadAsyncComplete_t>.Create(OnRemoteStorageFileReadAsyncComplete);
		}

		public bool IsSteamCloudEnabled { get { return SteamRemoteStorage.IsCloudEnabledForApp() && SteamRemoteStorage.IsCloudEnabledForAccount(); } }

		public List<DataPacket> LoadCloudSaveData()
		{
			List<DataPacket> cloudPackets = new List<DataPacket>();
			if (!IsSteamCloudEnabled) { return cloudPackets; }

			// Every cloud file for the app is read, whatever its name.
			int fileCount = SteamRemoteStorage.GetFileCount();

			for (int i = 0; i < fileCount; i++)
			{
				DataPacket cloudPacket = CreateDataPacketFromData(i);
				// Files that read back zero bytes are skipped.
				if (cloudPacket == null) { continue; }
				cloudPackets.Add(cloudPacket);
			}

            return cloudPackets;
		}

		public void LoadCloudSaveDataAsync()
		{
			// Cleared first, so handles from an earlier async load are forgotten.
			fileHandles.Clear();
			if (!IsSteamCloudEnabled) { return; }

            int fileCount = SteamRemoteStorage.GetFileCount();

			for (int i = 0; i < fileCount; i++)
			{
                int size = 0;
				string fileName = SteamRemoteStorage.GetFileNameAndSize(i, out size);
                // Empty files are skipped and get no handle.
                if (size <= 0) { continue; }
                SteamAPICall_t fileHandle = SteamRemoteStorage.FileReadAsync(fileName, 0, (uint)size);
				fileHandles.Add(fileHandle, fileName);
				OnRemoteStorageFileReadAsyncCompleteCallResult.Set(fileHandle);
            }
        }

        public void SaveToCloudAsync(List<DataPacket> dataPackets)
		{
			if (!IsSteamCloudEnabled) { return; }

			for (int i = 0; i < dataPackets.Count; i++)
			{
				string fileName = string.Empty;
                int dataSize = 0;
				byte[] jsonBytes = PrepareDataFromDataPacket(dataPackets[i], out fileName, out dataSize);

				// Packets whose JSON encodes to zero bytes are not written.
				if (dataSize > 0)
				{
					SteamAPICall_t fileAPICall = SteamRemoteStorage.FileWriteAsync(fileName, jsonBytes, (uint)dataSize);
					OnRemoteStorageFileWriteAsyncCompleteCallResult.Set(fileAPICall);
				}
			}
		}

        public void SaveToCloud(List<DataPacket> dataPackets)
		{
			if (!IsSteamCloudEnabled) { return; }

			for (int i = 0; i < dataPackets.Count; i++)
			{
				string fileName = string.Empty;
                int dataSize = 0;
				byte[] jsonBytes = PrepareDataFromDataPacket(dataPackets[i], out fileName, out dataSize);
                
				if (dataSize > 0)
				{
					SteamRemoteStorage.FileWrite(fileName, jsonBytes, dataSize);
				}
			}
		}

		public void DeleteDataFromRemoteStorage(List<DataPacket> dataPackets)
		{
			if (!IsSteamCloudEnabled) { return; }

			for (int i = 0; i < dataPackets.Count; i++)
			{
				// The name is built as on save, so this removes the file SaveToCloud wrote for the
				// packet.
				string fileName = dataPackets[i].Identifier + DATA_EXTENSION;
                if (SteamRemoteStorage.FileExists(fileName))
				{
					SteamRemoteStorage.FileDelete(fileName);
				}
			}
		}

		private DataPacket CreateDataPacketFromData(int fileIndex)
		{
			int size = 0;
			string fileName = SteamRemoteStorage.GetFileNameAndSize(fileIndex, out size);
			// The buffer is sized from the listed file size, and the byte count actually read sets
			// how much is decoded.
			byte[] byteData = new byte[size];

			int dataSize = SteamRemoteStorage.FileRead(fileName, byteData, byteData.Length);
			if (dataSize == 0) { return null; }

			string jsonData = Encoding.UTF8.GetString(byteData, 0, dataSize);
            DataContainer container = DataContainerJSONSerializer.Deserialize(jsonData);
			// Replace removes every ".dat" in the name. For example, "profile.dat" becomes
			// "profile".
			string dataPacketIdentifier = fileName.Replace(DATA_EXTENSION, string.Empty);

			return new DataPacket(dataPacketIdentifier, container);
		}

		private byte[] PrepareDataFromDataPacket(DataPacket dataPacket, out string fileName, out int dataSize)
		{
			string fileIdentifier = dataPacket.Identifier;
			string jsonData = DataContainerJSONSerializer.Serialize(dataPacket);
            // The byte count is taken first so the array fits the encoded JSON exactly. For
            // example, "é" is one char but two bytes.
            byte[] jsonBytes = new byte[Encoding.UTF8.GetByteCount(jsonData)];
            Encoding.UTF8.GetBytes(jsonData, 0, jsonData.Length, jsonBytes, 0);

            fileName = fileIdentifier + DATA_EXTENSION;
            dataSize = jsonBytes.Length;
			return jsonBytes;
        }

		private void OnRemoteStorageFileWriteAsyncComplete(RemoteStorageFileWriteAsyncComplete_t callback, bool failed)
		{

		}

		private void OnRemoteStorageFileReadAsyncComplete(RemoteStorageFileReadAsyncComplete_t callback, bool failed)
		{
			// Reads whose result is not OK return here without raising the event.
			if (callback.m_eResult != EResult.k_EResultOK) return;

			byte[] buffer = new byte[callback.m_cubRead];
			bool success = SteamRemoteStorage.FileReadAsyncComplete(callback.m_hFileReadAsync, buffer, callback.m_cubRead);
			if (!success) return;

			// Decoding starts at the reported offset, which is zero for the reads started by
			// LoadCloudSaveDataAsync.
			string jsonData = Encoding.UTF8.GetString(buffer, (int)callback.m_nOffset, (int)callback.m_cubRead);
			DataContainer container = DataContainerJSONSerializer.Deserialize(jsonData);
			string cloudDataIdentifier = fileHandles[callback.m_hFileReadAsync].Replace(DATA_EXTENSION, string.Empty);

			DataPacket cloudData = new DataPacket(cloudDataIdentifier, container);
			fileHandles.Remove(callback.m_hFileReadAsync);
			// finalPacket is true when no other read handle is still outstanding.
			OnAsyncFileReadCompleted(cloudData, fileHandles.Count == 0);
		}
	}
}
