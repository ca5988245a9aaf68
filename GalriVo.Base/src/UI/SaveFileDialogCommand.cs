/*
 * Opens a save-file view and packs the chosen storage, folder, file name and file into a
 * SaveFileDialogCommandResult. It follows the same path as the open dialogs: CanExecute accepts
 * only SaveFileDialogCommandParameters, and CreateViewModel builds a SaveFileDialogViewModel from
 * them. Invoke shows that view through Edit, and Accept applies the optional AcceptSaveFileDialog
 * veto before filling Result.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.Storages;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI
{
    public sealed class SaveFileDialogCommand : Command
    {
        #region Overrides of Command

        public override string Title => Resources.Command_SaveFileDialog_Title;
        public override string ToolTip => Resources.Command_SaveFileDialog_ToolTip;
        public override string Speech => Resources.Command_SaveFileDialog_Speech;
        public override string HelpId => "900D92C9-8078-464D-A3D1-81870305012C";
        public override string ImageResourceName => "GalriVo.Base.Images.folder";
        public override System.Reflection.Assembly ResourceAssembly => typeof(Stores).Assembly;

        public SaveFileDialogCommand()
            : base(typeof(SaveFileDialogCommand).FullName)
        { }
        public SaveFileDialogCommand(SaveFileDialogCommand inSaveFileDialogCommand)
            : base(inSaveFileDialogCommand)
        { }

        #endregion /Overrides of Command

        #region Overrides of Command

        /// <summary>
        /// Besides turning off undo/redo and navigation, this adds the ExecuteInUIThread and
        /// AcceptMustBeAsync flags, which the open dialogs do not set.
        /// </summary>
        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.ExecuteInUIThread | CommandOptions.AcceptMustBeAsync;

        #endregion /Overrides of Command

        #region Overrides of Command

        protected override string GetSoftwareFeature() => "System";
        public override ICommandParameters CreateParameters() => new SaveFileDialogCommandParameters();
        /// <summary>
        /// The cast throws for other parameter types, so CanExecute filters them out first.
        /// </summary>
        protected override IViewModel CreateViewModel(ICommandContext inContext) => new SaveFileDialogViewModel((SaveFileDialogCommandParameters)inContext.Parameter);

        #endregion /Overrides of Command

        #region Overrides of Command

        public override bool CanExecute(object inParameter)
        {
            if (inParameter is not SaveFileDialogCommandParameters)
                return false;

            return base.CanExecute(inParameter);
        }
        /// <summary>
        /// Shows the save view, and Edit's return value becomes the command's outcome.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext) => inContext.Edit(ViewCreationOptions.None);

        #endregion /Overrides of Command

        #region Overrides of Command

        public override CommandReturns Accept(ICommandContext inContext)
        {
            // A view model of another type ends with Error before any callback runs.
            if (inContext.ViewModel is not SaveFileDialogViewModel aSaveFileDialogViewModel)
                return CommandReturns.Error;

            // A null callback accepts the choice. A callback that returns false ends with Error
            // and leaves no Result.
            if (aSaveFileDialogViewModel.AcceptSaveFileDialog != null && !aSaveFileDialogViewModel.AcceptSaveFileDialog(inContext, aSaveFileDialogViewModel))
                return CommandReturns.Error;

            // Result is filled before base.Accept runs.
            inContext.Result = new SaveFileDialogCommandResult(aSaveFileDialogViewModel);
            return base.Accept(inContext);
        }

        #endregion /Overrides of Command
    }
}
