using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Metadata associated with a saved game.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Whether or not the saved game is open.
        /// </summary>
        /// <returns><c>true</c>, if open was ised, <c>false</c> otherwise.</returns>
        bool IsOpen { get; }

        /// <summary>
        /// Returns the filename of this saved game.  This acts as a sanity
        /// check when retrieving data.
        /// </summary>
        /// <returns>The saved game filename.
        /// This may account only for alphanumeric characters, '-', '.', '_', and '~'.</returns>
        string Filename { get; }

        /// <summary>
        /// Returns the saved game's description.
        /// </summary>
        /// <returns>The description of the saved game.</returns>
        string Description { get; }

        /// <summary>
        /// Returns the URL of the cover image, or null if there is no cover image.
        /// </summary>
        /// <returns>The cover image URL.</returns>
        string CoverImageURL { get; }

        /// <summary>
        /// Returns the total amount of time played.
        /// </summary>
        /// <returns>The total time played.</returns>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last modified timestamp.
        /// </summary>
        /// <returns>The last modified timestamp.</returns>
        DateTime LastModifiedTimestamp { get; }
    }
}
