namespace GalriVo.Core.RW.Readers
{
    /// <summary>
    /// Represent context to determine if one file can be read by the specified <see cref="IFileReader"/>.
    /// </summary>
    public sealed class CanReadFileContext
    {
        /// <summary>
        /// Gets or sets the version the file reader.
        /// </summary>
        public string ReaderFileVersion { get; set; }

        /// <summary>
        /// Gets or sets the file writer version.
        /// </summary>
        /// <value>
        /// The file writer version.
        /// </value>
        public string WriterFileVersion { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CanReadFileContext"/> class.
        /// </summary>
        /// <param name="inReaderFileVersion">The version of the reader.</param>
        /// <param name="inWriterFileVersion">The file version.</param>
        public CanReadFileContext(string inReaderFileVersion, string inWriterFileVersion)
        {
            // Both versions are stored as given, with no parsing or null checks. The reader
            // decides how to compare them.
            ReaderFileVersion = inReaderFileVersion;
            WriterFileVersion = inWriterFileVersion;
        }
    }
}
