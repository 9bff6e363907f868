namespace Dalrovik.Platform.UI
{
    /// <summary>
    ///     An enum of possible results of the mail composer.
    /// </summary>
    public enum MailComposeResult
    {
        /// <summary>
        /// Cancelled is 0, so an unset MailComposeResult reads as Cancelled rather than Invalid.
        /// </summary>
        Invalid = -1,
        Cancelled = 0,
        Saved = 1,
        Sent = 2,
        Failed = 3,
        NoImplementation = 4
    }
}
