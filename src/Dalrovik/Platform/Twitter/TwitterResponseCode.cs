namespace Dalrovik.Platform.Twitter
{
    /// <summary>
    ///     An enum of possible return codes from Twitter.
    /// </summary>
    public enum TwitterResponseCode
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
        ServiceNotInitialized = 1,

        /// <summary>
        /// There was an internal error in processing the requested share.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The user has cancelled the operation.
        /// </summary>
        Cancelled = 3,

        /// <summary>
        /// A share is already in progress.
        /// </summary>
        RequestInProgress = 4,

        /// <summary>
        /// Tweeting is not currently possible for a variety of reaasons (e.g. device does not support tweeting).
        /// </summary>
        NotAvailable = 5
    }
}
