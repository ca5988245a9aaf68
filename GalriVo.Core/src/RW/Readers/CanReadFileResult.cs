namespace GalriVo.Core.RW.Readers
{
    /// <summary>
    /// Represent the result <see cref="IFileReader.CanReadFile(CanReadFileContext)"/>.
    /// </summary>
    public sealed class CanReadFileResult
    {
        /// <summary>
        /// Gets a value indicating whether this instance can read the proposed file.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can read file; otherwise, <c>false</c>.
        /// </value>
        public bool CanReadFile { get; set; }

        /// <summary>
        /// Gets or sets the message to inform the user.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CanReadFileResult"/> class.
        /// </summary>
        /// <param name="inCanReadFile">if set to <c>true</c> can read file.</param>
        public CanReadFileResult(bool inCanReadFile)
        {
            // No message is given here. The shared CanRead and CanNotRead instances use this
            // constructor, so their Message is null.
            CanReadFile = inCanReadFile;
            Message = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CanReadFileResult"/> class.
        /// </summary>
        /// <param name="inCanReadFile">if set to <c>true</c> [in can read file].</param>
        /// <param name="inMessage">The in message.</param>
        public CanReadFileResult(bool inCanReadFile, string inMessage)
        {
            // CanReadFile and Message have public setters, so changing a shared instance such as
            // CanRead affects every user of it.
            CanReadFile = inCanReadFile;
            Message = inMessage;
        }

        /// <summary>
        /// Define a value "CanRead".
        /// </summary>
        public static readonly CanReadFileResult CanRead = new CanReadFileResult(true);

        /// <summary>
        /// Define a value "CanNotRead".
        /// </summary>
        public static readonly CanReadFileResult CanNotRead = new CanReadFileResult(false);
    }
}
