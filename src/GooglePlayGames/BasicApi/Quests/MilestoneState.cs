namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The state of a quest milestone.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// The player has not started the milestone. Their progress toward it is 0.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// The player has not finished the milestone.
        /// </summary>
        NotCompleted = 2,

        /// <summary>
        /// The player has finished the milestone, but has not yet claimed
        /// the completion event or completion reward.
        /// </summary>
        CompletedNotClaimed = 3,

        /// <summary>
        /// The player has claimed the completion event and completion reward.
        /// </summary>
        Claimed = 4,
    }
}
