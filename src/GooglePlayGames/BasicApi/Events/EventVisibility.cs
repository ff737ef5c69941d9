namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility status of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The player is not aware that the event exists. Knowledge about such an
        /// event can be explicitly discovered by looking for it somehow in the
        /// game.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The player is aware that the event exists. If this status is returned
        /// on a real time update, that means the event existence is to be revealed
        /// to the player.
        /// </summary>
        Revealed = 2
    }
}
