/*
 * Enumerations for the zlib and deflate code: the state a compressor reports after a block, the
 * stream direction, the compression strategy, the deflate flavor, flush levels and the stream
 * wrapper format.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0,
        BlockDone = 1,
        FinishStarted = 2,
        FinishDone = 3
    }

    public enum CompressionMode
    {
        Compress = 0,
        Decompress = 1
    }

    public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2
    }

    internal enum DeflateFlavor
    {
        Store = 0,
        Fast = 1,
        Slow = 2
    }

    public enum FlushType
    {
        None = 0,
        Partial = 1,
        Sync = 2,
        Full = 3,
        Finish = 4
    }

    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// These values start at 1950 rather than 0, so a field of this type left at its default
        /// value matches none of the members.
        /// </summary>
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
