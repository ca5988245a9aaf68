/*
 * Holds the state of a save-file dialog: the dialog settings, an extension list to keep, libraries
 * to skip, two callbacks, and the chosen storage, folder, file name and resulting file. The
 * constructor taking only dialog settings starts everything else at null. The one taking
 * SaveFileDialogCommandParameters also takes over a preselected storage, folder and file name.
 */
namespace GalriVo.Base.UI
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Base.Storages;
    using GalriVo.Base.UI.ViewModels;

    public sealed class SaveFileDialogViewModel : ViewModel
    {
        #region public member

        public SaveFileDialogParameters Parameters { get; set; }
        public string[] KeepFileExts { get; set; }
        public int[] SkippedLibraries { get; set; }
        public CanAcceptSaveFileDialogDelegate CanAcceptSaveFileDialog { get; set; }
        public AcceptSaveFileDialogDelegate AcceptSaveFileDialog { get; set; }

        public IStorage SelectedStorage { get; set; }
        public IStorageFolder SelectedFolder { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Target file; null after either constructor and assigned afterwards.
        /// </summary>
        public IStorageFile File { get; set; }

        #endregion


        #region public methods

        /// <summary>
        /// inParameters must be non-null, since its Title goes to the base constructor.
        /// </summary>
        public SaveFileDialogViewModel(SaveFileDialogParameters inParameters)
            : base(inParameters.Title)
        {
            #region init

            Parameters = inParameters;
            KeepFileExts = null;
            SkippedLibraries = null;
            CanAcceptSaveFileDialog = null;
            AcceptSaveFileDialog = null;

            SelectedStorage = null;
            SelectedFolder = null;
            FileName = null;

            File = null;

            #endregion
        }
        
        
        /// <summary>
        /// All values are taken by reference from the command parameters, including the
        /// preselection; only File starts out null.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public SaveFileDialogViewModel(SaveFileDialogCommandParameters inParameters)
            : base(inParameters.Parameters.Title)
        {
            Parameters = inParameters.Parameters;
            KeepFileExts = inParameters.KeepFileExts;
            SkippedLibraries = inParameters.SkippedLibraries;
            CanAcceptSaveFileDialog = inParameters.CanAcceptSaveFileDialog;
            AcceptSaveFileDialog = inParameters.AcceptSaveFileDialog;

            SelectedStorage = inParameters.SelectedStorage;
            SelectedFolder = inParameters.SelectedFolder;
            FileName = inParameters.FileName;

            File = null;
        }

        #endregion
    }
}
