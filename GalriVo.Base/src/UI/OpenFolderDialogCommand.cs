/*
 * The folder-picking counterpart of the open-file command, together with its view model, result
 * and parameter types. The parameters carry the dialog settings, library indexes to skip and two
 * callbacks. FillParameter copies them between parameter objects, and the view model constructor
 * takes them over. Accept first lets the optional AcceptOpenFolderDialog callback veto the choice,
 * then reads the view model's selected storage and folder into an OpenFolderDialogCommandResult.
 * Undo/redo and navigation are switched off.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.Storages;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI
{
    public sealed class OpenFolderDialogCommand : Command
    {
        #region Overrides of Command

        public override string Title => Resources.Command_OpenFolderDialog_Title;
        public override string ToolTip => Resources.Command_OpenFolderDialog_ToolTip;
        public override string Speech => Resources.Command_OpenFolderDialog_Speech;
        public override string HelpId => "1944F432-B326-4A86-BA8D-0BB9C3762CCD";
        public override string ImageResourceName => "GalriVo.Base.Images.folder";
        public override System.Reflection.Assembly ResourceAssembly => typeof(Stores).Assembly;

        public OpenFolderDialogCommand()
            : base(typeof(OpenFolderDialogCommand).FullName)
        { }
        public OpenFolderDialogCommand(OpenFolderDialogCommand inOpenFolderDialogCommand)
            : base(inOpenFolderDialogCommand)
        { }

        #endregion /Overrides of Command

        #region Overrides of Command

        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation;

        #endregion /Overrides of Command

        #region Overrides of Command

        protected override string GetSoftwareFeature() => "System";
        public override ICommandParameters CreateParameters() => new OpenFolderDialogCommandParameters();
        /// <summary>
        /// The hard cast relies on CanExecute having checked the parameter type. Any other type
        /// throws here.
        /// </summary>
        protected override IViewModel CreateViewModel(ICommandContext inContext) => new OpenFolderDialogViewModel((OpenFolderDialogCommandParameters)inContext.Parameter);

        #endregion /Overrides of Command

        #region Overrides of Command

        public override bool CanExecute(object inParameter)
        {
            if (inParameter is not OpenFolderDialogCommandParameters)
                return false;

            return base.CanExecute(inParameter);
        }
        /// <summary>
        /// Shows the dialog view, and Edit's return value becomes the command's outcome.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext) => inContext.Edit(ViewCreationOptions.None);

        #endregion /Overrides of Command

        #region Overrides of Command

        public override CommandReturns Accept(ICommandContext inContext)
        {
            if (inContext.ViewModel is not OpenFolderDialogViewModel aOpenFolderDialogViewModel)
                return CommandReturns.Error;

            // Only AcceptOpenFolderDialog is consulted here. When it returns false, the command
            // reports Error and Result stays unset.
            if (aOpenFolderDialogViewModel.AcceptOpenFolderDialog != null && !aOpenFolderDialogViewModel.AcceptOpenFolderDialog(inContext, aOpenFolderDialogViewModel))
                return CommandReturns.Error;

            inContext.Result = new OpenFolderDialogCommandResult(aOpenFolderDialogViewModel);
            return base.Accept(inContext);
        }

        #endregion /Overrides of Command
    }

    /// <summary>
    /// State behind the folder dialog view: settings and callbacks from the parameters, plus the
    /// selection that Accept reads.
    /// </summary>
    public sealed class OpenFolderDialogViewModel : ViewModel
    {
        public OpenFolderDialogParameters Parameters { get; set; }
        public int[] SkippedLibraries { get; set; }

        public CanAcceptOpenFolderDialogDelegate CanAcceptOpenFolderDialog { get; set; }
        public AcceptOpenFolderDialogDelegate AcceptOpenFolderDialog { get; set; }

        /// <summary>
        /// Both start null, and Accept copies whatever they hold when it runs.
        /// </summary>
        public IStorage SelectedStorage { get; set; }
        public IStorageFolder SelectedFolder { get; set; }

        /// <summary>
        /// Built from bare dialog settings, so both callbacks and SkippedLibraries stay null. The
        /// base title is taken from the settings.
        /// </summary>
        public OpenFolderDialogViewModel(OpenFolderDialogParameters inParameters)
            : base(inParameters.Title)
        {
            Parameters = inParameters;
            SkippedLibraries = null;

            CanAcceptOpenFolderDialog = null;
            AcceptOpenFolderDialog = null;

            SelectedStorage = null;
            SelectedFolder = null;
        }
        /// <summary>
        /// Takes over the settings, skip list and callbacks from the command parameters. The array
        /// and delegates are shared, not copied.
        /// </summary>
        public OpenFolderDialogViewModel(OpenFolderDialogCommandParameters inParameters)
            : base(inParameters.Parameters.Title)
        {
            Parameters = inParameters.Parameters;
            SkippedLibraries = inParameters.SkippedLibraries;

            CanAcceptOpenFolderDialog = inParameters.CanAcceptOpenFolderDialog;
            AcceptOpenFolderDialog = inParameters.AcceptOpenFolderDialog;

            SelectedStorage = null;
            SelectedFolder = null;
        }
    }

    /// <summary>
    /// Holds the storage and folder taken from the view model at Accept. The parameterless form
    /// leaves both null.
    /// </summary>
    public sealed class OpenFolderDialogCommandResult
    {
        public IStorage SelectedStorage { get; set; }
        public IStorageFolder SelectedFolder { get; set; }

        public OpenFolderDialogCommandResult()
        {
            SelectedStorage = null;
            SelectedFolder = null;
        }
        public OpenFolderDialogCommandResult(OpenFolderDialogViewModel inViewModel)
        {
            SelectedStorage = inViewModel.SelectedStorage;
            SelectedFolder = inViewModel.SelectedFolder;
        }
    }

    /// <summary>
    /// Input for OpenFolderDialogCommand. CanExecute refuses any other parameter type.
    /// </summary>
    public sealed class OpenFolderDialogCommandParameters : CommandParameters
    {
        public int[] SkippedLibraries { get; set; }

        public CanAcceptOpenFolderDialogDelegate CanAcceptOpenFolderDialog { get; set; }
        public AcceptOpenFolderDialogDelegate AcceptOpenFolderDialog { get; set; }
        public OpenFolderDialogParameters Parameters { get; set; }

        public OpenFolderDialogCommandParameters()
            : base()
        {
            // The view model constructor later reads Parameters.Title from this value.
            Parameters = default;
            SkippedLibraries = null;

            CanAcceptOpenFolderDialog = null;
            AcceptOpenFolderDialog = null;
        }
        public OpenFolderDialogCommandParameters(OpenFolderDialogParameters inParameters)
        {
            Parameters = inParameters;
            SkippedLibraries = null;

            CanAcceptOpenFolderDialog = null;
            AcceptOpenFolderDialog = null;
        }

        /// <summary>
        /// Takes over all four fields only from another OpenFolderDialogCommandParameters, and any
        /// other input leaves them as they were. In both cases the base call supplies the return
        /// value.
        /// </summary>
        public override bool FillParameter(object inParameter)
        {
            if (inParameter is OpenFolderDialogCommandParameters aOpenFolderDialogCommandParameters)
            {
                Parameters = aOpenFolderDialogCommandParameters.Parameters;
                SkippedLibraries = aOpenFolderDialogCommandParameters.SkippedLibraries;

                CanAcceptOpenFolderDialog = aOpenFolderDialogCommandParameters.CanAcceptOpenFolderDialog;
                AcceptOpenFolderDialog = aOpenFolderDialogCommandParameters.AcceptOpenFolderDialog;
            }

            return base.FillParameter(inParameter);
        }
    }
}
