using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Performs operations related to saved games.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens the saved game with the given name for reading, using
        /// the specified <see cref="ConflictResolutionStrategy"/> in the event of a conflict.
        /// </summary>
        /// <param name="filename">Name of the saved game file to open.
        /// This may account only for alphanumeric characters, '-', '.', '_', and '~'.</param>
        /// <param name="source">where to read the data from.</param>
        /// <param name="resolutionStrategy">The resolution strategy to use in the event of conflict.</param>
        /// <param name="callback">what to do once the saved game metadata has been retrieved.</param>
        void OpenWithAutomaticConflictResolution(string filename,
                                                 DataSource source,
                                                 ConflictResolutionStrategy resolutionStrategy,
                                                 Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Opens the saved game with the given name for reading, using the conflict callback
        /// to help resolve conflicts between saved game versions.
        /// </summary>
        /// <param name="filename">Name of the saved game file to open.
        /// This may account only for alphanumeric characters, '-', '.', '_', and '~'.</param>
        /// <param name="source">where to read the data from.</param>
        /// <param name="prefetchDataOnConflict">Whether to pre-fetch the data for all versions of
        /// the saved game.</param>
        /// <param name="conflictCallback">Conflict callback.  Will be called if a conflict occurs,
        /// otherwise will be ignored.</param>
        /// <param name="completedCallback">what to do once the saved game metadata has been retrieved.</param>
        void OpenWithManualConflictResolution(string filename,
                                              DataSource source,
                                              bool prefetchDataOnConflict,
                                              ConflictCallback conflictCallback,
                                              Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads the binary data associated with a saved game.
        /// </summary>
        /// <param name="metadata">Metadata associated with the saved game from which to read.</param>
        /// <param name="completedCallback">What to do once the saved game data has been retrieved.
        /// This will be passed the state as well as the retrieved data.</param>
        void ReadBinaryData(ISavedGameMetadata metadata,
                            Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the select saved game UI with a specified maximum # of items to be shown.
        /// Note that not all saved game provideres use the same user interface. This allows
        /// the user to select an existing saved game or create a new one.
        /// </summary>
        /// <param name="uiTitle">the title of the window.</param>
        /// <param name="maxDisplayedSavedGames">the maximum # of saved games to display</param>
        /// <param name="showCreateSaveUI">Option to allow user to create a new saved game from the UI.
        /// If set to true, and the user creates a saved game via this UI, the metadata for the game that
        /// was created will be returned in the callback intiated by this method.</param>
        /// <param name="showDeleteSaveUI">Option to allow users to delete an existing saved
        /// game from the UI.  If this is set and a user deletes a saved game from the UI
        /// this method will return.  Note that the callback to this method will be
        /// passed UserClosedUI.  This API does not provide any UI feedback that a
        /// saved game was deleted.</param>
        /// <param name="callback">callback to call when the select UI is closed.</param>
        void ShowSelectSavedGameUI(string uiTitle,
                                   uint maxDisplayedSavedGames,
                                   bool showCreateSaveUI,
                                   bool showDeleteSaveUI,
                                   Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Commits the updates to have the specified data.
        /// </summary>
        /// <param name="metadata">Metadata associated with the saved game to commit to.</param>
        /// <param name="updateForMetadata">The metadata changes to be associated with the save.</param>
        /// <param name="updatedBinaryData">The updated data to be saved.</param>
        /// <param name="callback">Callback for when the commit is completed.</param>
        void CommitUpdate(ISavedGameMetadata metadata,
                          SavedGameMetadataUpdate updateForMetadata,
                          byte[] updatedBinaryData,
                          Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Retrieves a collection of ISavedGameMetadata objects associated with this client.
        /// </summary>
        /// <param name="source">Whether to retrieve from network or cache.</param>
        /// <param name="callback">Callback for completion.  This is a collection of metadata that
        /// is returned in the external system's native format (as opposed to SavedGameMetadata).</param>
        void FetchAllSavedGames(DataSource source,
                                Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Deletes the saved game associated with the supplied metdata.
        /// </summary>
        /// <param name="metadata">Metadata corresponding to the saved game to delete.</param>
        void Delete(ISavedGameMetadata metadata);
    }
}
