using GalriVo.Base.Storages;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// <see cref="IViewModel"/> to call the import package action.
    /// </summary>
    public sealed class ImportPackageViewModel : ViewModel
    {
        /// <summary>
        /// The package file.
        /// </summary>
        private IStorageFile packageFile;

        /// <summary>
        /// The import directory.
        /// </summary>
        private IStorageFolder importDirectory;

        /// <summary>
        /// Whether the document should be opened after importation.
        /// </summary>
        private bool openAfterImport;

        /// <summary>
        /// Gets or sets a value representing the package file.
        /// </summary>
        public IStorageFile PackageFile
        {
            get
            {
                return this.packageFile;
            }

            set
            {
                // Setting the same reference again raises no change notification.
                if (this.packageFile == value)
                {
                    return;
                }

                this.packageFile = value;
                this.OnPropertyChanged("PackageFile");
            }
        }

        /// <summary>
        /// Gets or sets a value representing the import directory.
        /// </summary>
        public IStorageFolder ImportDirectory
        {
            get
            {
                return this.importDirectory;
            }

            set
            {
                if (this.importDirectory == value)
                {
                    return;
                }

                this.importDirectory = value;
                this.OnPropertyChanged("ImportDirectory");
            }
        }

        /// <summary>
        /// Gets or sets a value representing whether the document should be opened after importation.
        /// </summary>
        public bool OpenAfterImport
        {
            get
            {
                return this.openAfterImport;
            }

            set
            {
                if (this.openAfterImport == value)
                {
                    return;
                }

                this.openAfterImport = value;
                this.OnPropertyChanged("OpenAfterImport");
            }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ImportPackageViewModel()
            : base()
        {
            this.packageFile = null;
            this.importDirectory = null;
            // Both constructors default to opening the imported document afterwards.
            this.openAfterImport = true;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inTitle">The title of the view model.</param>
        public ImportPackageViewModel(string inTitle)
            : base(inTitle)
        {
            this.packageFile = null;
            this.importDirectory = null;
            this.openAfterImport = true;
        }
    }
}
