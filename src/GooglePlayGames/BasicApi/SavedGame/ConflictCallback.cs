namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Resolves a conflict using the metadata provided in parameters.
    /// </summary>
    /// <param name="resolver">used to resolve the conflict.  If no metadata is chosen, the conflict
    /// will not be resolved.</param>
    /// <param name="original">the version of saved game found on the server.</param>
    /// <param name="originalData">the unmodified saved game data.</param>
    /// <param name="unmerged">the version of the saved game that has the changes causing
    /// the conflict applied.</param>
    /// <param name="unmergedData">the modified saved game data.</param>
    public delegate void ConflictCallback(IConflictResolver resolver,
                                          ISavedGameMetadata original,
                                          byte[] originalData,
                                          ISavedGameMetadata unmerged,
                                          byte[] unmergedData);
}
