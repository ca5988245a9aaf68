using GalriVo.Base.Types;
using System;
using System.IO;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// Represents an external file.
    /// </summary>
    public sealed class ExternalFileInformations
    {
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has a version.
        /// </summary>
        public bool HaveVersion
        {
            get;
            set;
        }

        /// <summary>
        /// The version.
        /// </summary>
        public SemVersion Version
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inPath">The path.</param>
        public ExternalFileInformations(string inPath)
        {
            this.Path = inPath;
            this.HaveVersion = false;
            // A null version goes with HaveVersion false; callers should test HaveVersion before
            // reading Version.
            this.Version = null;
        }
    }
}
