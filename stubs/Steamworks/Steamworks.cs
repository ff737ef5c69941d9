// Stand-in for the Steamworks SDK (Steamworks.NET): the Steam client is not running here, so the API does not start, cloud storage is off and stats calls do nothing.
namespace Steamworks
{
	public static class SteamAPI
	{
		/// <summary>Always false: there is no Steam client to connect to.</summary>
		public static bool Init() { return false; }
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

	/// <summary>Cloud storage is not enabled, and holds no files.</summary>
	public static class SteamRemoteStorage
	{
		public static bool IsCloudEnabledForApp() { return false; }
		public static bool IsCloudEnabledForAccount() { return false; }
		public static int GetFileCount() { return 0; }
		public static string GetFileNameAndSize(int iFile, out int pnFileSizeInBytes) { pnFileSizeInBytes = 0; return string.Empty; }
		public static bool FileExists(string pchFile) { return false; }
		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead) { return 0; }
		public static bool FileWrite(string pchFile, byte[] pvData, int cubData) { return false; }
		public static void FileDelete(string pchFile) { }
		public static SteamAPICall_t FileReadAsync(string pchFile, int nOffset, uint cubToRead) { return default(SteamAPICall_t); }
		public static SteamAPICall_t FileWriteAsync(string pchFile, byte[] pvData, uint cubData) { return default(SteamAPICall_t); }
		public static bool FileReadAsyncComplete(SteamAPICall_t hReadCall, byte[] pvBuffer, int cubToRead) { return false; }
	}

	public static class SteamUserStats
	{
		public static void SetAchievement(string pchName) { }
		public static void StoreStats() { }
	}
}
