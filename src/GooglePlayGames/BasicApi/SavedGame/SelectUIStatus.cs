namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status for the saved game selection UI.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// Success.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// The asycnronous result timed out.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// The authentication credentials could not be verified.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The client provided an invalid input.
        /// </summary>
        BadInputError = -4,

        /// <summary>
        /// The user closed the selection UI without making a selection.
        /// </summary>
        UserClosedUI = 2,

        /// <summary>
        /// The service had an internal error.
        /// </summary>
        InternalError = -1
    }
}
