namespace Dalrovik.Platform.Facebook
{
    /// <summary>
    /// A filter used to determine to whom to send a request.
    /// </summary>
    public enum AppRequestFilter
    {
        /// <summary>
        /// Who an app request may go to; None means no filter.
        /// </summary>
        None = 0,
        RecognizedUsers = 1,
        NonRecognizedUsers = 2,
     }
}
