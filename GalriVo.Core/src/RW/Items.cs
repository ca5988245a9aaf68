namespace GalriVo.Core.RW
{
    /// <summary>
    /// An object that represent all items of a drive or folder
    /// </summary>
    public sealed class Items
    {
        /// <summary>
        /// Gets or sets the directories in specific path.
        /// </summary>
        /// <value>The directories.</value>
        public string[] Directories { get; set; }
        /// <summary>
        /// Gets or sets the files in specific path.
        /// </summary>
        /// <value>The files.</value>
        public string[] Files { get; set; }

        /// <summary>
        /// Gets the count of all items.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                // Either array may be null, for example right after construction, so null counts
                // as zero items.
                int _result = 0;
                if (Directories != null)
                {
                    _result += Directories.Length;
                }
                if (Files != null)
                {
                    _result += Files.Length;
                }
                return _result;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Items"/> class.
        /// </summary>
        public Items()
        {
            // Both lists start as null, not as empty arrays, so readers must check for null before
            // use.
            Directories = null;
            Files = null;
        }
    }
}
