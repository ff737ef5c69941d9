namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where to retrieve data from.
    /// </summary>
    public enum DataSource
    {

        /// <summary>
        /// Read from non-volatile cache data shipped with the Android
        /// application and written by the server at runtime.  Will
        /// not go to network but may be slightly behind what is 
        /// reflected on the server. 
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Retrieves data from the server.  If the server cannot be
        /// contacted, then the API call will fail immediately.
        /// </summary>
        ReadNetworkOnly,
    }
}
