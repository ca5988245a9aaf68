/*
 * Carries the options for an open-file dialog command. These are the dialog parameters, include
 * and exclude lists by extension, extension type and library number, and two callbacks for
 * deciding on and handling the chosen file. Both constructors start every filter and callback at
 * null. FillParameter copies all of them from another instance of this type and then defers to the
 * base class. OpenFileDialogViewModel takes these values over one for one.
 */
namespace GalriVo.Base.UI
{
    using GalriVo.Base.Commands;
    using GalriVo.Core.RW.Readers;
    using GalriVo.Core.Types;

    public sealed class OpenFileDialogCommandParameters : CommandParameters
    {
        #region public member

        /// <summary>
        /// Dialog settings; OpenFileDialogViewModel reads their Title in its base constructor call,
        /// so they must be non-null by the time a view model is built from this object.
        /// </summary>
        public OpenFileDialogParameters Parameters { get; set; }

        /// <summary>
        ///     Rule out files via the exts (e.g.: DXF, SAB, ...).
        /// </summary>
        public string[] SkippedFileExts { get; set; }
        /// <summary>
        /// Counterpart to SkippedFileExts, listing extensions to keep.
        /// </summary>
        public string[] KeepFileExts { get; set; }

        /// <summary>
        ///     Rule out files via the file exts types (e.g.: CAD, IMAGE, ...).
        /// </summary>
        public FileExtType[] SkippedFileExtTypes { get; set; }
        public FileExtType[] KeepFileExtTypes { get; set; }
        /// <summary>
        /// Library numbers to exclude, with KeepLibraries as the matching list to keep.
        /// </summary>
        public int[] SkippedLibraries { get; set; }
        public int[] KeepLibraries { get; set; }

        /// <summary>
        /// Optional callbacks handed on to the dialog view model; null means none was given.
        /// </summary>
        public CanAcceptOpenFileDialogDelegate CanAcceptOpenFileDialog { get; set; }
        public AcceptOpenFileDialogDelegate AcceptOpenFileDialog { get; set; }

        #endregion


        #region public methods

        public OpenFileDialogCommandParameters()
        {
            Parameters = new OpenFileDialogParameters();
            
            SkippedFileExts = null;
            KeepFileExts = null;
            SkippedFileExtTypes = null;
            KeepFileExtTypes = null;
            SkippedLibraries = null;
            KeepLibraries = null;

            CanAcceptOpenFileDialog = null;
            AcceptOpenFileDialog = null;
        }
        /// <summary>
        /// Stores the given dialog settings object itself, without copying it.
        /// </summary>
        public OpenFileDialogCommandParameters(OpenFileDialogParameters inParameters)
        {
            Parameters = inParameters;
            
            SkippedFileExts = null;
            KeepFileExts = null;
            SkippedFileExtTypes = null;
            KeepFileExtTypes = null;
            SkippedLibraries = null;
            KeepLibraries = null;

            CanAcceptOpenFileDialog = null;
            AcceptOpenFileDialog = null;
        }

        /// <summary>
        /// Copies only when the argument is this type. Arrays and delegates are shared by
        /// reference, so later edits to an array show in both objects. Any other argument leaves
        /// these properties unchanged, and the base result is returned in every case.
        /// </summary>
        public override bool FillParameter(object inParameter)
        {
            var parameters = inParameter as OpenFileDialogCommandParameters;
            if (null != parameters)
            {
                Parameters = parameters.Parameters;

                SkippedFileExts = parameters.SkippedFileExts;
                KeepFileExts = parameters.KeepFileExts;
                SkippedFileExtTypes = parameters.SkippedFileExtTypes;
                KeepFileExtTypes = parameters.KeepFileExtTypes;
                SkippedLibraries = parameters.SkippedLibraries;
                KeepLibraries = parameters.KeepLibraries;

                CanAcceptOpenFileDialog = parameters.CanAcceptOpenFileDialog;
                AcceptOpenFileDialog = parameters.AcceptOpenFileDialog;
            }
            
            return base.FillParameter(inParameter);
        }

        #endregion
    }
}
