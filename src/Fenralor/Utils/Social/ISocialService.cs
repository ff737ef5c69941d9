/*
 * Wraps Unity's social platform API as a service. It authenticates the local user, creates and
 * loads achievements and leaderboards, loads scores and user profiles, reports progress and
 * scores, and opens the built-in achievement and leaderboard screens. Results come back through
 * the given callbacks.
 */
using System;
using Fenralor.Utils.Services;
using UnityEngine.SocialPlatforms;
namespace Fenralor.Utils.Social
{
    public interface ISocialService : IService
    {
        ISocialPlatform Active { get; }
        ILocalUser LocalUser { get; }
        void Authenticate(Action<bool> callback);
        IAchievement CreateAchievement();
        ILeaderboard CreateLeaderboard();
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string leaderboardID, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
