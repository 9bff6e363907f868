namespace Dalrovik.Platform.Social
{
    /// <summary>
    ///     An enum which describes the size of photos.
    /// </summary>
    public enum PhotoSize
    {
        /// <summary>
        /// Square
        /// </summary>
        Square = 0,

        /// <summary>
        /// Small
        /// </summary>
        Small = 1,

        /// <summary>
        /// Normal
        /// </summary>
        Normal = 2,

        /// <summary>
        /// Large
        /// </summary>
        Large = 3
    }
}
