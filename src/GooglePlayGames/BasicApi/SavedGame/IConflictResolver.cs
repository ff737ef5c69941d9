namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Representation of someone that can resolve a conflict involved in saving.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Resolves the conflict with the given data.
        /// </summary>
        /// <param name="chosenMetadata">the metadata to resolve with.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
