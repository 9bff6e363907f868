namespace Dalrovik.Platform.Social
{
    /// <summary>
    ///     An enum of possible return codes.
    /// </summary>
	public enum PhotoCacheResponseCode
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
        /// Refreshing the photo was unsuccessful.
        /// </summary>
		RefreshPhotoFailed = 3,

        /// <summary>
        /// Refreshing the photos was unsuccessful.
        /// </summary>
		RefreshPhotosFailed = 4,

        /// <summary>
        /// Refreshing the photos was at least partially successful.
        /// </summary>
		RefreshPhotosPartialFailure = 5,
	}
}
