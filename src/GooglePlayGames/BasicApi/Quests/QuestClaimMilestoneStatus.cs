namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Error codes while claiming a milestone.
    /// </summary>
    public enum QuestClaimMilestoneStatus {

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
        /// The user is not authorized to claim a milestone.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The milestone could not be claimed because the operation timed out.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The milestone has already been claimed by the user.
        /// </summary>
        MilestoneAlreadyClaimed = 5,

        /// <summary>
        /// The quest milestone was not completed, so it cannot be claimed yet.
        /// </summary>
        MilestoneClaimFailed = 6,
    }
}
