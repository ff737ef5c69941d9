namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where to start on the leaderboard.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Start at the top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Start at the player's position on the leaderboard.
        /// </summary>
        PlayerCentered = 2
    }
}
