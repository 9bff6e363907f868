namespace Dalrovik.Platform.Social
{
    /// <summary>
    ///     An enum of possible return codes.
    /// </summary>
	public enum ScoreCacheResponseCode
	{
        /// <summary>
        /// An invalid handle.
        /// </summary>
		Invalid = -1,

        /// <summary>
        /// The operation completed successfully.
        /// </summary>
		Success = 0,

        /// <summary>
        /// The service has not yet been initilized.
        /// </summary>
		ServiceNotIntialized = 1,

        /// <summary>
        /// The provider associated with the operation is not currently active.
        /// </summary>
		ProviderNotActive = 2,

        /// <summary>
        /// Refreshing the score was unsuccessful.
        /// </summary>
		RefreshScoreFailed = 3,

        /// <summary>
        /// Refreshing the scores was unsuccessful.
        /// </summary>
		RefreshScoresFailed = 4,

        /// <summary>
        /// Refreshing the scores was at least partially successful.
        /// </summary>
		RefreshScoresPartialFailure = 5,
	}
}
