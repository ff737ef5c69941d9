namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Video capturing quality levels.
    /// </summary>
    /// 
    /// Warning: These values are serialized on the appside, so DO NOT CHANGE!
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown quality level.
        /// </summary>
        Unknown = - 1,
        /// <summary>
        /// SD quality.
        /// </summary>
        SD = 0,
        /// <summary>
        /// HD quality.
        /// </summary>
        HD = 1,
        /// <summary>
        /// XHD quality.
        /// </summary>
        XHD = 2,
        /// <summary>
        /// Full HD quality.
        /// </summary>
        FullHD = 3
    }
}
