// Stand-in for UnityEngine's Social API and UnityEngine.SocialPlatforms: the engine can't run here; a local, in-memory platform (as in the editor) for the project's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
    }

    public interface IAchievementDescription
    {
        string id { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
    }

    public interface IScore
    {
        string leaderboardID { get; }
        long value { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The social platform: a local one. Authenticate signs the local user in at once; achievements
    /// and scores reported after that are kept in memory and loaded back; the platform UIs are logged.
    /// </summary>
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public string userName => "Local User";
            public string id => "0";
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
            public void Authenticate(Action<bool, string> callback) { authenticated = true; callback?.Invoke(true, null); }
        }

        private sealed class Platform : ISocialPlatform
        {
            public ILocalUser localUser { get; } = new LocalUser();
        }

        private sealed class Achievement : IAchievement, IAchievementDescription
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        private sealed class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
        }

        private sealed class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
        }

        private static readonly Platform platform = new Platform();
        private static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        private static readonly List<Score> scores = new List<Score>();

        public static ISocialPlatform Active => platform;
        public static ILocalUser localUser => platform.localUser;

        public static IAchievement CreateAchievement() => new Achievement();
        public static ILeaderboard CreateLeaderboard() => new Leaderboard();

        /// <summary>Keeps the highest progress of the achievement; fails when the user is not signed in.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok)
            {
                if (!achievements.TryGetValue(achievementID, out Achievement a)) achievements[achievementID] = a = new Achievement { id = achievementID };
                a.percentCompleted = Math.Max(a.percentCompleted, progress);
            }
            callback?.Invoke(ok);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) scores.Add(new Score { leaderboardID = board, value = score });
            callback?.Invoke(ok);
        }

        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
            => callback?.Invoke(achievements.Values.Cast<IAchievementDescription>().ToArray());

        public static void LoadAchievements(Action<IAchievement[]> callback)
            => callback?.Invoke(achievements.Values.Cast<IAchievement>().ToArray());

        /// <summary>The scores reported to that leaderboard, highest first.</summary>
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
            => callback?.Invoke(scores.Where(s => s.leaderboardID == leaderboardID).OrderByDescending(s => s.value).Cast<IScore>().ToArray());

        /// <summary>The profiles of the ids known here (only the local user).</summary>
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
            => callback?.Invoke(userIDs.Where(i => i == localUser.id).Select(i => (IUserProfile)localUser).ToArray());

        /// <summary>Host-side: signs the local user out and forgets the achievements and scores.</summary>
        internal static void Reset()
        {
            ((LocalUser)platform.localUser).authenticated = false;
            achievements.Clear();
            scores.Clear();
        }

        public static void ShowAchievementsUI()
            => Debug.Log("Achievements: " + string.Join(", ", achievements.Values.Select(a => $"{a.id} {a.percentCompleted}%")));

        public static void ShowLeaderboardUI()
            => Debug.Log("Leaderboards: " + string.Join(", ", scores.Select(s => $"{s.leaderboardID} {s.value}")));
    }
}
