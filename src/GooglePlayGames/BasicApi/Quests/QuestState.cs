namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The state of a quest.
    /// </summary>
    public enum QuestState {

        /// <summary>
        /// The quest is upcoming. The user can see it, but cannot accept it just yet.
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// The quest is open and the player may accept it.
        /// </summary>
        Open = 2,

        /// <summary>
        /// The quest has been accepted by the player and they can make progress on it.
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// The quest has been completed by the player and can be claimed.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// The quest is no longer available for completion, and can no longer be accepted.
        /// </summary>
        Expired = 5,

        /// <summary>
        /// The quest failed, due to a game-specific failure condition.
        /// </summary>
        Failed = 6,
    }
}
