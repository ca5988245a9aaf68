/*
 * A command that saves the current options to a file the user picks. Invoke asks the application's
 * save-dialog delegate for a path and has the options manager export to it. It keeps the chosen
 * folder in initialDirectory, so the next export on the same command instance, or on a copy of it,
 * starts there.
 */
using System;
using System.IO;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Properties;
using GalriVo.Base.UI;

namespace GalriVo.Base.Options
{
    public sealed class ExportOptionsCommand : Command
    {
        /// <summary>
        /// Empty until a first export succeeds, and while empty the dialog opens on a fixed
        /// fallback location.
        /// </summary>
        private String initialDirectory;

        #region IUserCommand

        public override string Title
        {
            get { return Resources.Command_ExportOptions; }
        }

        public override string ToolTip
        {
            get { return Resources.Command_ExportOptions; }
        }

        public override string Speech
        {
            get { return Resources.Command_ExportOptions_Speech; }
        }
        public override string HelpId
        {
            get { return "1686F9C9-E07D-4827-821C-196676645C93"; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.export.options"; }
        }
        #endregion

        #region Constructors

        public ExportOptionsCommand()
            : base(typeof(ExportOptionsCommand).FullName, "Command_Category_Options")
        {
        }
        public ExportOptionsCommand(ExportOptionsCommand inExportOptionsCommand)
            : base(inExportOptionsCommand)
        {
            initialDirectory = inExportOptionsCommand.initialDirectory;
        }
        #endregion

        #region Public Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // With no save dialog registered, the command ends with None rather than Cancel,
            // because no choice was offered.
            ApplicationContext.SaveFileDialogDelegate aSaveFileDialog = ApplicationContext.SaveFileDialog;
            if (aSaveFileDialog == null)
                return CommandReturns.None;

            SaveFileDialogParameters aSaveFileDialogParameters = new SaveFileDialogParameters
                                                                     {
                                                                         Title = Resources.Command_ExportOptions_ChooseFileTitle,
                                                                         InitialDirectory = string.IsNullOrEmpty(initialDirectory) ? "DocumentsLibrary" : initialDirectory,
                                                                         DefaultExt = ".json", // Default file extension 
                                                                         DefaultFilename = "Options"
                                                                     };
            string aFile = aSaveFileDialog(aSaveFileDialogParameters);
            // A null or empty path counts as a cancellation: nothing is exported and the
            // remembered folder stays as it was.
            if (string.IsNullOrEmpty(aFile))
            {
                return CommandReturns.Cancel;
            }
            else
            {
                ApplicationContext.Current.OptionsManager.Export(aFile);
                // Remembered only after Export returns, so a failing export leaves the folder
                // unchanged. If the path has no directory part, the field becomes null or empty
                // and the fallback is used again.
                initialDirectory = Path.GetDirectoryName(aFile);
                return CommandReturns.Ok;
            }
        }

        public override bool CanExecute(object inParameter)
        {
            // Requires both an options manager and a registered save dialog, in addition to the
            // base test.
            return ApplicationContext.Current.OptionsManager != null
                && ApplicationContext.SaveFileDialog != null
                && base.CanExecute(inParameter);
        }
        #endregion

        #region Command Members

        public override CommandOptions Options
        {
            get
            {
                // These flags keep the command out of undo/redo and navigation support.
                return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation;
            }
        }
        #endregion

        #region Private Methods

        protected override String GetSoftwareFeature()
        {
            return "Options";
        }
        #endregion   
    }
}
