/*
 * Unlocks a Steam achievement by identifier and stores stats at once, doing nothing while
 * SteamService reports Steam uninitialized.
 */
using Steamworks;
using Fenralor.Utils.Services;

namespace Game
{
    public class SteamAchievementsService : IService
    {
        private readonly SteamService steamService;

        public SteamAchievementsService(SteamService steamService) { this.steamService = steamService; }

        public void SetAchievement(string identifier)
        {
            if (!steamService.SteamInitialized) return;
            
			SteamUserStats.SetAchievement(identifier);
			SteamUserStats.StoreStats();
        }
    }
}
