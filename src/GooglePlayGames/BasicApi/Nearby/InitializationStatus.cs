namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// The result of the Nearby Connection SDK initialization.
    /// Represents the different conditions where the SDK can
    /// be successfully initialized or fail, indicating what action
    /// needs to be taken before initialization can succeed.
    ///
    /// other conditions like the user not signed into google
    /// are handled by the platform.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Success is the first member, so an unset status reads as Success.
        /// </summary>
        Success,             // Success.
        VersionUpdateRequired,  // Google Play Services requires version update.
        InternalError         // Unrecoverable SDK internal error.
    }
}
