// Stand-in for the Steamworks SDK (Steamworks.NET): the Steam client is not running here, so the API does not start, cloud storage is off and stats calls do nothing; with the cloud setting on (STEAM_CLOUD_PATH), a local folder plays the client's cloud.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
	public static class SteamAPI
	{
		/// <summary>
		/// Host setting: the folder that plays the Steam cloud (its files are the cloud's files, and
		/// stored achievements go to stats/achievements.txt in it). Defaults to the STEAM_CLOUD_PATH
		/// environment variable; null or empty means no Steam client.
		/// </summary>
		public static string CloudFolder { get; set; } = Environment.GetEnvironmentVariable("STEAM_CLOUD_PATH");

		internal static bool CloudOn { get { return !string.IsNullOrEmpty(CloudFolder); } }

		/// <summary>Starts only when the cloud setting is on; else there is no Steam client to connect to.</summary>
		public static bool Init() { return CloudOn; }
	}

	public enum EResult { k_EResultOK = 1, k_EResultFail = 2 }

	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
	}

	public struct RemoteStorageFileReadAsyncComplete_t
	{
		public SteamAPICall_t m_hFileReadAsync;
		public EResult m_eResult;
		public int m_nOffset;
		public int m_cubRead;
	}

	public struct RemoteStorageFileWriteAsyncComplete_t
	{
		public EResult m_eResult;
	}

	/// <summary>Calls back when an asynchronous API call completes; none ever does here.</summary>
	public class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private readonly APIDispatchDelegate func;

		private CallResult(APIDispatchDelegate func) { this.func = func; }

		public static CallResult<T> Create(APIDispatchDelegate func) { return new CallResult<T>(func); }

		public void Set(SteamAPICall_t hAPICall) { }
	}

	/// <summary>
	/// The files of the cloud folder when the cloud setting is on (in name order); else cloud storage
	/// is not enabled and holds no files. The asynchronous calls never complete.
	/// </summary>
	public static class SteamRemoteStorage
	{
		private static string[] Files()
		{
			if (!SteamAPI.CloudOn || !Directory.Exists(SteamAPI.CloudFolder)) return new string[0];
			return Directory.GetFiles(SteamAPI.CloudFolder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
		}

		private static string PathOf(string file) { return Path.Combine(SteamAPI.CloudFolder, file); }

		public static bool IsCloudEnabledForApp() { return SteamAPI.CloudOn; }
		public static bool IsCloudEnabledForAccount() { return SteamAPI.CloudOn; }
		public static int GetFileCount() { return Files().Length; }

		public static string GetFileNameAndSize(int iFile, out int pnFileSizeInBytes)
		{
			string[] files = Files();
			string name = iFile >= 0 && iFile < files.Length ? files[iFile] : string.Empty;
			pnFileSizeInBytes = name.Length > 0 ? (int)new FileInfo(PathOf(name)).Length : 0;
			return name;
		}

		public static bool FileExists(string pchFile) { return SteamAPI.CloudOn && File.Exists(PathOf(pchFile)); }

		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
		{
			if (!FileExists(pchFile)) return 0;
			byte[] data = File.ReadAllBytes(PathOf(pchFile));
			int count = Math.Min(cubDataToRead, data.Length);
			Array.Copy(data, pvData, count);
			return count;
		}

		public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
		{
			if (!SteamAPI.CloudOn) return false;
			Directory.CreateDirectory(SteamAPI.CloudFolder);
			File.WriteAllBytes(PathOf(pchFile), pvData.Take(cubData).ToArray());
			return true;
		}

		public static void FileDelete(string pchFile) { if (FileExists(pchFile)) File.Delete(PathOf(pchFile)); }
		public static SteamAPICall_t FileReadAsync(string pchFile, int nOffset, uint cubToRead) { return default(SteamAPICall_t); }
		public static SteamAPICall_t FileWriteAsync(string pchFile, byte[] pvData, uint cubData) { return default(SteamAPICall_t); }
		public static bool FileReadAsyncComplete(SteamAPICall_t hReadCall, byte[] pvBuffer, int cubToRead) { return false; }
	}

	/// <summary>
	/// Achievements set since the last store are kept in memory; StoreStats adds them to
	/// stats/achievements.txt in the cloud folder (one name a line). Nothing happens with the cloud
	/// setting off.
	/// </summary>
	public static class SteamUserStats
	{
		private static readonly HashSet<string> set = new HashSet<string>();

		public static void SetAchievement(string pchName) { if (SteamAPI.CloudOn) set.Add(pchName); }

		public static void StoreStats()
		{
			if (!SteamAPI.CloudOn) return;
			string file = Path.Combine(SteamAPI.CloudFolder, "stats", "achievements.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			IEnumerable<string> stored = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
			File.WriteAllLines(file, stored.Union(set));
			UnityEngine.Debug.Log("[Steam] Achievements stored: " + string.Join(", ", set));
			set.Clear();
		}
	}
}
