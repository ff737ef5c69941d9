namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines how video capture should write output.
    /// </summary>
    /// 
    /// Warning: These values are serialized on the appside, so DO NOT CHANGE!
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Video capture state mode is unknown.
        /// </summary>
        Unknown = - 1,

        /// <summary>
        ///  Video capture outputs to file on local device.
        /// </summary>
        File = 0,

        /// <summary>
        ///  Video capture outputs to network stream.
        /// </summary>
        Stream = 1
    }
}
