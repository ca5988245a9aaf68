/*
 * Holds the state of an open-file dialog: the dialog settings, the file filters and callbacks
 * taken from OpenFileDialogCommandParameters, and the storage, folder and file that get selected.
 * Both constructors pass the dialog title to the base ViewModel and start with no selection and
 * CanReadSelectedFile set to CanRead. Only the constructor taking command parameters fills the
 * filters and callbacks.
 */
namespace GalriVo.Base.UI
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Base.Storages;
    using GalriVo.Base.UI.ViewModels;
    using GalriVo.Core.RW.Readers;
    using GalriVo.Core.Types;

    public sealed class OpenFileDialogViewModel : ViewModel
    {
        #region public member

        public OpenFileDialogParameters Parameters { get; set; }

        /// <summary>
        ///     Rule out files via the exts (e.g.: DXF, SAB, ...).
        /// </summary>
        public string[] SkippedFileExts { get; set; }
        public string[] KeepFileExts { get; set; }

        /// <summary>
        ///     Rule out files via the file exts types (e.g.: CAD, IMAGE, ...).
        /// </summary>
        public FileExtType[] SkippedFileExtTypes { get; set; }
        public FileExtType[] KeepFileExtTypes { get; set; }
        public int[] SkippedLibraries { get; set; }
        public int[] KeepLibraries { get; set; }

        public CanAcceptOpenFileDialogDelegate CanAcceptOpenFileDialog { get; set; }
        public AcceptOpenFileDialogDelegate AcceptOpenFileDialog { get; set; }

        /// <summary>
        /// Selection state, null at construction and assigned afterwards; CanReadSelectedFile holds
        /// the readability result for the selected file.
        /// </summary>
        public IStorage SelectedStorage { get; set; }
        public IStorageFolder SelectedFolder { get; set; }
        public IStorageFile SelectedFile { get; set; }
        public CanReadFileResult CanReadSelectedFile { get; set; }

        #endregion


        #region public methods

        /// <summary>
        /// inParameters must be non-null because its Title is read before the body runs. Filters
        /// and callbacks stay null.
        /// </summary>
        public OpenFileDialogViewModel(OpenFileDialogParameters inParameters)
            : base(inParameters.Title)
        {
            #region init

            Parameters = inParameters;
            SkippedFileExts = null;
            KeepFileExts = null;
            SkippedFileExtTypes = null;
            KeepFileExtTypes = null;
            SkippedLibraries = null;
            KeepLibraries = null;

            CanAcceptOpenFileDialog = null;
            AcceptOpenFileDialog = null;

            SelectedStorage = null;
            SelectedFolder = null;
            SelectedFile = null;
            CanReadSelectedFile = CanReadFileResult.CanRead;

            #endregion
        }
        
        /// <summary>
        /// Both inParameters and its Parameters must be non-null because the title is read from
        /// them. The filter arrays and callbacks are taken by reference, not copied.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public OpenFileDialogViewModel(OpenFileDialogCommandParameters inParameters)
            : base(inParameters.Parameters.Title)
        {
            Parameters = inParameters.Parameters;
            SkippedFileExts = inParameters.SkippedFileExts;
            KeepFileExts = inParameters.KeepFileExts;
            SkippedFileExtTypes = inParameters.SkippedFileExtTypes;
            KeepFileExtTypes = inParameters.KeepFileExtTypes;
            SkippedLibraries = inParameters.SkippedLibraries;
            KeepLibraries = inParameters.KeepLibraries;
            CanAcceptOpenFileDialog = inParameters.CanAcceptOpenFileDialog;
            AcceptOpenFileDialog = inParameters.AcceptOpenFileDialog;

            // The command parameters carry no selection, so the view model starts with nothing
            // selected and CanRead as the initial result.
            SelectedStorage = null;
            SelectedFolder = null;
            SelectedFile = null;
            CanReadSelectedFile = CanReadFileResult.CanRead;
        }

        #endregion
    }
}
