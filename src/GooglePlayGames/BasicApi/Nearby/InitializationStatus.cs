namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>Initialization status for the Nearby Connections API</summary>
    public enum InitializationStatus
    {
        /// <summary>Nearby Connections sharing is enabled.</summary>
        Success = 0,

        /// <summary>
        /// Nearby Connections sharing is not available because the Google Play
        /// Services app, which provides the Nearby Connections functionality, must
        /// be updated by the user.
        /// </summary>
        VersionUpdateRequired = 1,

        /// <summary>Nearby Connections sharing is not currently available.</summary>
        InternalError = 2
    }
}
