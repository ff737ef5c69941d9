namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Video capture state for capture overlay.
    /// </summary>
    /// 
    /// Warning: These values are serialized on the appside, so DO NOT CHANGE!
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Video capture overlay state is unknown.
        /// </summary>
        Unknown = - 1,

        /// <summary>
        ///  Video capture overlay is shown.
        /// </summary>
        Shown = 1,

        /// <summary>
        ///  Video capture was started for current session.
        /// </summary>
        Started = 2,

        /// <summary>
        ///  Video capture was stopped for current session.
        /// </summary>
        Stopped = 3,

        /// <summary>
        ///  Video capture overlay was dismissed.
        /// </summary>
        Dismissed = 4
    }
}
