/*
 * Puts Unity's static Social API behind the ISocialService interface, passing each call and
 * property unchanged to UnityEngine.Social or its local user. Every member is virtual, so a
 * subclass can replace any single call while the rest still reach Unity. The class holds no state
 * of its own, and asynchronous results reach the caller only through the callbacks it supplies.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;
using System;

namespace Fenralor.Utils.Social
{
    public class SocialService : ISocialService
    {
        public SocialService() {}

        /// <summary>
        /// Read on each access, so it follows whatever platform Social.Active holds at that moment.
        /// </summary>
        public virtual ISocialPlatform Active
        {
            get { return UnityEngine.Social.Active; }
        }
        
        public virtual ILocalUser LocalUser
        {
            get { return UnityEngine.Social.localUser; }
        }

        public virtual void Authenticate(Action<bool> callback)
        {
            // Authenticates the local user that LocalUser returns, so that user's state can be
            // read after the callback reports success.
            UnityEngine.Social.localUser.Authenticate(callback);
        }

        public virtual IAchievement CreateAchievement()
        {
            return UnityEngine.Social.CreateAchievement();
        }

        public virtual ILeaderboard CreateLeaderboard()
        {
            return UnityEngine.Social.CreateLeaderboard();
        }

        public virtual void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            UnityEngine.Social.LoadAchievementDescriptions(callback);
        }

        public virtual void LoadAchievements(Action<IAchievement[]> callback)
        {
            UnityEngine.Social.LoadAchievements(callback);
        }

        public virtual void LoadScores(string leaderboardID, Action<IScore[]> callback) 
        {
            UnityEngine.Social.LoadScores(leaderboardID, callback);    
        }

        public virtual void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            UnityEngine.Social.LoadUsers(userIDs, callback);
        }

        public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            UnityEngine.Social.ReportProgress(achievementID, progress, callback);
        }

        public virtual void ReportScore(Int64 score, string leaderboardID, Action<bool> callback)
        {
            UnityEngine.Social.ReportScore(score, leaderboardID, callback);
        }

        public virtual void ShowAchievementsUI()
        {
            UnityEngine.Social.ShowAchievementsUI();
        }

        public virtual void ShowLeaderboardUI()
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
    }
}
