namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Compression method object.
    /// </summary>
    public enum CompressionMethod : byte
    {
        /// <summary>
        /// Byte-backed enum with implicit values: None is 0 and is the default.
        /// </summary>
        None,
        /// <summary>
        /// DeflateStream is 1.
        /// </summary>
        DeflateStream,
        /// <summary>
        /// GZipStream_Fastest is 2.
        /// </summary>
        GZipStream_Fastest,
        /// <summary>
        /// GZipStream_Optimal is 3.
        /// </summary>
        GZipStream_Optimal,
        /// <summary>
        /// Same as <see cref="GZipStream_Optimal"/>.
        /// </summary>
        Gzip = GZipStream_Optimal
    }
}
