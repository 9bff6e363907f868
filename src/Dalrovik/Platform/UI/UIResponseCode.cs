namespace Dalrovik.Platform.UI
{
    /// <summary>
    ///     An enum of possible return codes from the UI service.
    /// </summary>
    public enum UIResponseCode
    {
        /// <summary>
        /// Success is 0, so an unset or default UIResponseCode reads as success; only Invalid is
        /// below zero.
        /// </summary>
        Invalid = -1,
        Success = 0,
        Cancelled = 1,
        RatingsDialogNotConfigured = 2,
        RatingsDialogExpired = 3,
        RatingsDialogNo = 4,
        MailNotConfigured = 5,
        NoApplicationUpdateAvailable = 6,
        ApplicationUpdateDeclined = 7,
        ApplicationPromptExpired = 8,
        InternalError = 9,
        NoImplementation = 10,
        ServiceNotInitialized = 11
    }
}
