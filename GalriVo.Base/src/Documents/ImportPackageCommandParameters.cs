using GalriVo.Base.Storages;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// Specifies the parameters of the <see cref="ImportPackageCommand"/>.
    /// </summary>
    public sealed class ImportPackageCommandParameters : Commands.CommandParameters
    {
        /// <summary>
        /// Gets or sets the package file.
        /// </summary>
        public IStorageFile PackageFile
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the import directory.
        /// </summary>
        public IStorageFolder ImportDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ImportPackageCommandParameters()
            : base()
        {
            this.PackageFile = null;
            this.ImportDirectory = null;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inImportPackageCommandParameters">The <see cref="ImportPackageCommandParameters"/> to clone.</param>
        public ImportPackageCommandParameters(ImportPackageCommandParameters inImportPackageCommandParameters)
            : base(inImportPackageCommandParameters)
        {
            // The file and folder references are shared with the source, not duplicated.
            this.PackageFile = inImportPackageCommandParameters.PackageFile;
            this.ImportDirectory = inImportPackageCommandParameters.ImportDirectory;
        }

        /// <summary>
        /// Clone.
        /// </summary>
        public override object Clone()
        {
            return new ImportPackageCommandParameters(this);
        }
    }
}
