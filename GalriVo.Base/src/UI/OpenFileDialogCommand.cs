/*
 * Opens a file-picking view and turns the user's choice into an OpenFileDialogCommandResult.
 * CanExecute accepts only OpenFileDialogCommandParameters, and CreateViewModel builds an
 * OpenFileDialogViewModel from them. Invoke shows that view through the context's Edit. Accept
 * checks an optional veto callback, then copies the selected storage, folder and file into the
 * context's Result. Undo/redo and navigation are switched off for this command.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.Storages;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI
{
    public sealed class OpenFileDialogCommand : Command
    {
        #region Overrides of Command

        public override string Title => Resources.Command_OpenFileDialog_Title;
        public override string ToolTip => Resources.Command_OpenFileDialog_ToolTip;
        public override string Speech => Resources.Command_OpenFileDialog_Speech;
        public override string HelpId => "F3E9EF42-27DA-411A-9167-6B9FF90D7546";
        public override string ImageResourceName => "GalriVo.Base.Images.folder";
        public override System.Reflection.Assembly ResourceAssembly => typeof(Stores).Assembly;

        public OpenFileDialogCommand()
            : base(typeof(OpenFileDialogCommand).FullName)
        { }
        public OpenFileDialogCommand(OpenFileDialogCommand inOpenFileDialogCommand)
            : base(inOpenFileDialogCommand)
        { }

        #endregion /Overrides of Command

        #region Overrides of Command

        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation;

        #endregion /Overrides of Command

        #region Overrides of Command

        protected override string GetSoftwareFeature() => "System";
        public override ICommandParameters CreateParameters() => new OpenFileDialogCommandParameters();
        /// <summary>
        /// The cast throws if the context holds another parameter type, which is why CanExecute
        /// screens that type.
        /// </summary>
        protected override IViewModel CreateViewModel(ICommandContext inContext) => new OpenFileDialogViewModel((OpenFileDialogCommandParameters)inContext.Parameter);

        #endregion /Overrides of Command

        #region Overrides of Command

        public override bool CanExecute(object inParameter)
        {
            if (inParameter is not OpenFileDialogCommandParameters)
                return false;

            return base.CanExecute(inParameter);
        }
        /// <summary>
        /// Edit with no view options shows the dialog view, and whatever Edit returns becomes the
        /// command's outcome.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext) => inContext.Edit(ViewCreationOptions.None);

        #endregion /Overrides of Command

        #region Overrides of Command

        public override CommandReturns Accept(ICommandContext inContext)
        {
            // A context whose view model has another type ends with Error and no result.
            if (inContext.ViewModel is not OpenFileDialogViewModel aOpenFileDialogViewModel)
                return CommandReturns.Error;

            // A null callback lets the choice through. A callback that returns false ends with
            // Error and leaves Result unset.
            if (aOpenFileDialogViewModel.AcceptOpenFileDialog != null && !aOpenFileDialogViewModel.AcceptOpenFileDialog(inContext, aOpenFileDialogViewModel))
                return CommandReturns.Error;

            // Result is filled before base.Accept runs.
            inContext.Result = new OpenFileDialogCommandResult(aOpenFileDialogViewModel);
            return base.Accept(inContext);
        }

        #endregion /Overrides of Command
    }

    /// <summary>
    /// Holds the three selections read from the view model at Accept. Later reassignments on the
    /// view model do not reach it.
    /// </summary>
    public sealed class OpenFileDialogCommandResult
    {
        public IStorage SelectedStorage { get; set; }
        public IStorageFolder SelectedFolder { get; set; }
        public IStorageFile SelectedFile { get; set; }

        /// <summary>
        /// The parameterless form leaves every selection null.
        /// </summary>
        public OpenFileDialogCommandResult()
        {
            SelectedStorage = null;
            SelectedFolder = null;
            SelectedFile = null;
        }
        public OpenFileDialogCommandResult(OpenFileDialogViewModel inViewModel)
        {
            SelectedStorage = inViewModel.SelectedStorage;
            SelectedFolder = inViewModel.SelectedFolder;
            SelectedFile = inViewModel.SelectedFile;
        }
    }
}
