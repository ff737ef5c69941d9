namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status enumeration for completed server requests.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// Success
        /// </summary>
        Success = 1,

        /// <summary>
        /// The async call timed out.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// The service had an internal error.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// The user's authentication credentials could not be verified.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The client provided an invalid input.
        /// </summary>
        BadInputError = -4
    }
}
