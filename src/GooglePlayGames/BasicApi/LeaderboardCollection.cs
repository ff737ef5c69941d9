namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection from which to load scores. 
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The leaderboard is public.
        /// </summary>
        Public = 1,

        /// <summary>
        /// The leaderboard is the player's social leaderboard.
        /// </summary>
        Social = 2
    }
}
