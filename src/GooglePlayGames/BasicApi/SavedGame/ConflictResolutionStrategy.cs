namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Strategy for automatically choosing a snapshot in the event of conflict. This will be the
    /// snapshot which is the basis of the snapshot that is to be committed after the conflict
    /// resolution is complete.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Specifies the resolution strategy to choose the metadata with longer play time.
        /// </summary>
        UseLongestPlaytime,

        /// <summary>
        /// Instructs conflict resolution to use the version that existed before applying the
        /// "unmerged" changes (the optimistic changes being applied). This is equivalent to
        /// applying no changes at all. The client can perform additional logic to make resolution
        /// decisions, and can call resolveConflict with custom changes if needed.
        /// </summary>
        UseOriginal,

        /// <summary>
        /// Instructs conflict resolution to use the "unmerged" version (with the client's optimistic
        /// changes applied to it). This will generally be the same version that was passed to the
        /// conflict callback, but if another conflict happens to occur while conflict resolution is
        /// in progress, then a conflict callback will be re-triggered and the unmerged version in
        /// that conflict callback may be different: the resolution strategies will be applied again
        /// and the same rules for later strategies overriding earlier strategies will apply.
        /// </summary>
        UseUnmerged,
    }
}
