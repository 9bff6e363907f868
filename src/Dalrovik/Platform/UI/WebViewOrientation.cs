namespace Dalrovik.Platform.UI
{
    /// <summary>
    ///     An enum of screen orientations for the web view.
    /// </summary>
    public enum WebViewOrientation
    {
        /// <summary>
        /// Portrait is 0, so it is the default; Any is a separate value, not a combination of the
        /// other two.
        /// </summary>
        Portrait = 0,
        Landscape = 1,
        Any = 2
    }
}
