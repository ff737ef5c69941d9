namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The time span over which scores are collected for the leaderboard.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// The daily time span.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// The weekly time span.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// The all-time time span.
        /// </summary>
        AllTime = 3
    }
}
