using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Data
{
	/// <summary>
	/// Keeps every data packet of the game and saves them together to one file in
	/// Application.persistentDataPath. The file's first line is a hash of the rest keyed with the data
	/// hash key, so a file edited outside the game (or saved with another key) is rejected on load and
	/// the game starts from empty data.
	/// </summary>
	public class LocalDataManager : IService
	{
		private const string FILE_NAME = "localdata.sav";

		private readonly string dataHashKey;
		private readonly Dictionary<string, DataPacket> packets = new Dictionary<string, DataPacket>();

		public event Action OnLocalDataSaved = delegate { };

		private string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		public LocalDataManager(string dataHashKey)
		{
			this.dataHashKey = dataHashKey ?? string.Empty;
			Load();
		}

		/// <summary>
		/// The packet kept under the identifier; when there is none, a new empty one is kept and
		/// returned if create is set, else null.
		/// </summary>
		public DataPacket GetDataPacket(string identifier, bool create = true)
		{
			DataPacket packet;
			if (!packets.TryGetValue(identifier, out packet) && create)
			{
				packets[identifier] = packet = new DataPacket(identifier, null);
			}
			return packet;
		}

		/// <summary>
		/// Takes the packet's values. An existing packet is only changed when overwrite is set; its
		/// object stays the same, so services holding it see the new values.
		/// </summary>
		public void UpdateDataPacket(DataPacket dataPacket, bool overwrite)
		{
			DataPacket existing;
			if (!packets.TryGetValue(dataPacket.Identifier, out existing))
			{
				packets[dataPacket.Identifier] = dataPacket;
			}
			else if (overwrite && existing != dataPacket)
			{
				existing.values = dataPacket.values;
			}
		}

		public void Save(DataPacket dataPacket)
		{
			UpdateDataPacket(dataPacket, true);
			Save();
		}

		public void Save()
		{
			var json = new JsonObject();
			foreach (DataPacket packet in packets.Values)
			{
				json[packet.Identifier] = DataContainerJSONSerializer.ToJson(packet);
			}
			string data = json.ToJsonString();
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, Hash(data) + "\n" + data);
			OnLocalDataSaved();
		}

		private void Load()
		{
			if (!File.Exists(FilePath))
			{
				return;
			}
			string text = File.ReadAllText(FilePath);
			int split = text.IndexOf('\n');
			string data = split < 0 ? string.Empty : text.Substring(split + 1);
			if (split < 0 || text.Substring(0, split) != Hash(data))
			{
				Debug.LogError("[LocalDataManager] Saved data failed its hash check and was not loaded: " + FilePath);
				return;
			}
			foreach (KeyValuePair<string, JsonNode> pair in JsonNode.Parse(data).AsObject())
			{
				packets[pair.Key] = new DataPacket(pair.Key, DataContainerJSONSerializer.FromJson(pair.Value.AsObject()));
			}
		}

		private string Hash(string data)
		{
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(dataHashKey)))
			{
				return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
			}
		}
	}
}
