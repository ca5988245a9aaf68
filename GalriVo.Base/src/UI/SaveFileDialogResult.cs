/*
 * Data types for the save-file command: the result filled from the view model at accept, and the
 * parameters passed in. The parameters hold the dialog settings, file extensions to keep, library
 * indexes to skip, two callbacks, and an optional preselected storage, folder and file name.
 * FillParameter copies all of them from another instance of the same type.
 */
namespace GalriVo.Base.UI
{
    /// <summary>
    /// Unlike the open dialogs' results, this carries both the typed file name and an IStorageFile,
    /// each taken from the view model at Accept.
    /// </summary>
    public sealed class SaveFileDialogCommandResult
    {
        public Storages.IStorage SelectedStorage { get; set; }
        public Storages.IStorageFolder SelectedFolder { get; set; }
        public string FileName { get; set; }
        public Storages.IStorageFile File { get; set; }

        /// <summary>
        /// An empty result with every member null.
        /// </summary>
        public SaveFileDialogCommandResult()
        {
            SelectedStorage = null;
            SelectedFolder = null;
            FileName = null;
            File = null;
        }
        public SaveFileDialogCommandResult(SaveFileDialogViewModel inViewModel)
        {
            SelectedStorage = inViewModel.SelectedStorage;
            SelectedFolder = inViewModel.SelectedFolder;
            FileName = inViewModel.FileName;
            File = inViewModel.File;
        }
    }

    public sealed class SaveFileDialogCommandParameters : Commands.CommandParameters
    {
        public string[] KeepFileExts { get; set; }
        public int[] SkippedLibraries { get; set; }

        public CanAcceptSaveFileDialogDelegate CanAcceptSaveFileDialog { get; set; }
        public AcceptSaveFileDialogDelegate AcceptSaveFileDialog { get; set; }
        public SaveFileDialogParameters Parameters { get; set; }

        /// <summary>
        /// Optional starting selection. All three are null unless the caller sets them.
        /// </summary>
        public Storages.IStorage SelectedStorage { get; set; }
        public Storages.IStorageFolder SelectedFolder { get; set; }
        public string FileName { get; set; }

        public SaveFileDialogCommandParameters()
            : base()
        {
            Parameters = default;
            KeepFileExts = null;
            SkippedLibraries = null;

            CanAcceptSaveFileDialog = null;
            AcceptSaveFileDialog = null;

            SelectedStorage = null;
            SelectedFolder = null;
            FileName = null;
        }
        /// <summary>
        /// Only the dialog settings are taken. Extensions, skip list, callbacks and preselection
        /// stay null.
        /// </summary>
        public SaveFileDialogCommandParameters(SaveFileDialogParameters inParameters)
        {
            Parameters = inParameters;
            KeepFileExts = null;
            SkippedLibraries = null;

            CanAcceptSaveFileDialog = null;
            AcceptSaveFileDialog = null;

            SelectedStorage = null;
            SelectedFolder = null;
            FileName = null;
        }

        /// <summary>
        /// Copies every field, including the preselection, only from another
        /// SaveFileDialogCommandParameters, and any other input changes nothing here. Arrays and
        /// delegates are shared, not copied, and the base call supplies the return value.
        /// </summary>
        public override bool FillParameter(object inParameter)
        {
            if (inParameter is SaveFileDialogCommandParameters aSaveFileDialogCommandParameters)
            {
                Parameters = aSaveFileDialogCommandParameters.Parameters;
                KeepFileExts = aSaveFileDialogCommandParameters.KeepFileExts;
                SkippedLibraries = aSaveFileDialogCommandParameters.SkippedLibraries;

                CanAcceptSaveFileDialog = aSaveFileDialogCommandParameters.CanAcceptSaveFileDialog;
                AcceptSaveFileDialog = aSaveFileDialogCommandParameters.AcceptSaveFileDialog;

                SelectedStorage = aSaveFileDialogCommandParameters.SelectedStorage;
                SelectedFolder = aSaveFileDialogCommandParameters.SelectedFolder;
                FileName = aSaveFileDialogCommandParameters.FileName;
            }

            return base.FillParameter(inParameter);
        }
    }
}
