namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Error codes while accepting quests.
    /// </summary>
    public enum QuestAcceptStatus {

        /// <summary>
        /// The operation succeeded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The input was invalid.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// An internal error occurred.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The user is not authorized to accept quests.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The quest could not be accepted because the operation timed out.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The quest could not be accepted because it is no longer available
        /// for acceptance.
        /// </summary>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// The quest has not been started yet (and thus cannot be accepted).
        /// </summary>
        QuestNotStarted = 6,
    }
}
