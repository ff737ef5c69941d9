/*
 * Holds the options for one leaderboard score query as an immutable value and compares two such
 * values field by field. The equality operators route through Equals, and GetHashCode combines the
 * same eight fields, so equal values hash alike.
 */
using System;
using UnityEngine;

namespace Fenralor.Utils.Score
{
    public struct RetrieveScoresParameters
    {
        public readonly string LeaderboardID;
        public readonly bool IncludeScoresNearPlayer;
        public readonly bool FailIfPendingSubmitFails;
        public readonly bool FriendsOnly;
        public readonly int Limit;
        public readonly int StartRank;
        public readonly DateTime? FromDate;
        public readonly DateTime? ToDate;

        /// <summary>
        /// Only leaderboardID is required; passing just an ID asks for ten scores from rank 1,
        /// includes scores near the player, is not friends-only, and leaves both dates null.
        /// </summary>
        public RetrieveScoresParameters(string leaderboardID, bool includeScoresNearPlayer = true, bool failIfPendingSubmitFails = true, bool friendsOnly = false, int limit = 10, int startRank = 1, DateTime? fromDate = null, DateTime? toDate = null)
        {
            LeaderboardID = leaderboardID;
            IncludeScoresNearPlayer = includeScoresNearPlayer;
            FailIfPendingSubmitFails = failIfPendingSubmitFails;
            FriendsOnly = friendsOnly;
            Limit = limit;
            StartRank = startRank;
            FromDate = fromDate;
            ToDate = toDate;
        }

        public static bool operator==(RetrieveScoresParameters x, RetrieveScoresParameters y)
        {
            return x.Equals(y);
        }

        public static bool operator!=(RetrieveScoresParameters x, RetrieveScoresParameters y)
        {
            return !x.Equals(y);
        }

        public override bool Equals(object obj)
        {
            // Null or a boxed value of another type returns false here, so the unboxing cast below
            // cannot throw.
            if (!(obj is RetrieveScoresParameters)) return false;
            var t = (RetrieveScoresParameters)obj;
            // The nullable dates compare equal when both are null or both hold the same value; a
            // null date against a set one is unequal.
            return LeaderboardID == t.LeaderboardID &&
                   IncludeScoresNearPlayer == t.IncludeScoresNearPlayer &&
                   FailIfPendingSubmitFails == t.FailIfPendingSubmitFails &&
                   FriendsOnly == t.FriendsOnly &&
                   Limit == t.Limit &&
                   StartRank == t.StartRank &&
                   FromDate == t.FromDate &&
                   ToDate == t.ToDate;
        }

        public override int GetHashCode()
        {
            // The sum is divided by 8 as an int before RoundToInt sees it, so a field-hash sum of
            // 85 gives 10.
            return Mathf.RoundToInt((LeaderboardID.GetHashCode() +
                                     IncludeScoresNearPlayer.GetHashCode() +
                                     FailIfPendingSubmitFails.GetHashCode() +
                                     FriendsOnly.GetHashCode() +
                                     Limit.GetHashCode() +
                                     StartRank.GetHashCode() +
                                     FromDate.GetHashCode() +
                                     ToDate.GetHashCode()) / 8);
        }
    }
}
