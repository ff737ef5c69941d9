namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Specifies the location of popups.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Values are not consecutive; keep them exactly when passing or storing.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }
}
