using Fenralor.Utils.Services;
using Steamworks;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Starts the Steam API. Steam features are used only once SteamInitialized is true; it stays
	/// false when the Steam client is not running.
	/// </summary>
	public class SteamService : IService
	{
		public bool SteamInitialized { get; private set; }

		public void Init()
		{
			SteamInitialized = SteamAPI.Init();
			if (!SteamInitialized)
			{
				Debug.LogWarning("[SteamService] The Steam API could not start; Steam features are off.");
			}
		}
	}
}
