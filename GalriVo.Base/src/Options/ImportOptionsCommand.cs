/*
 * A command that loads options from a file the user picks. Invoke asks the application's open-file
 * dialog delegate for a single file, hands the first returned path to the options manager's Import
 * and remembers its folder for the next dialog. The starting folder comes from an
 * environment-expanded default path computed once for the class.
 */
using System;
using System.IO;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Properties;
using GalriVo.Base.UI;

namespace GalriVo.Base.Options
{
    public sealed class ImportOptionsCommand : Command
    {
        #region Fields

        /// <summary>
        /// Expanded once when the class is initialized, so the user-profile variable is resolved at
        /// that point. It seeds initialDirectory and is also used whenever the remembered folder is
        /// empty.
        /// </summary>
        private static string DefaultDirectory = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\3D Objects");
        private string initialDirectory;
        #endregion

        #region IUserCommand

        public override string Title
        {
            get { return Resources.Command_ImportOptions; }
        }

        public override string ToolTip
        {
            get { return Resources.Command_ImportOptions; }
        }

        public override string Speech
        {
            get { return Resources.Command_ImportOptions_Speech; }
        }

        public override string HelpId
        {
            get { return "928C6CDB-ED6A-4CE9-AC1A-36819F51D1C7"; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.import.options"; }
        }
        #endregion

        #region Constructors

        public ImportOptionsCommand()
            : base(typeof(ImportOptionsCommand).FullName, "Command_Category_Options")
        {
            initialDirectory = DefaultDirectory;
        }

        public ImportOptionsCommand(ImportOptionsCommand inImportOptionsCommand)
            : base(inImportOptionsCommand)
        {
            initialDirectory = inImportOptionsCommand.initialDirectory;
        }
        #endregion

        #region Public Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            ApplicationContext.OpenFileDialogDelegate aOpenFileDialog = ApplicationContext.OpenFileDialog;
            // Without a registered open dialog, the command returns None and imports nothing.
            if (aOpenFileDialog == null)
                return CommandReturns.None;

            // Multiselect is off, but the dialog still answers with an array, so only its first
            // entry is used below.
            OpenFileDialogParameters aOpenFileDialogParameters = new OpenFileDialogParameters
                                                                     {
                                                                         Title = Resources.Command_ImportOptions_ChooseFileTitle,
                                                                         InitialDirectory = string.IsNullOrEmpty(initialDirectory) ? DefaultDirectory : initialDirectory,
                                                                         DefaultExt = "*.*", // Default file extension 
                                                                         Multiselect = false
                                                                     };
            string[] aFiles = aOpenFileDialog(aOpenFileDialogParameters);
            // A null array, an empty array or an empty first path each count as a cancellation and
            // leave the remembered folder as it was.
            if (aFiles == null || aFiles.Length == 0 || string.IsNullOrEmpty(aFiles[0]))
            {
                return CommandReturns.Cancel;
            }
            ApplicationContext.Current.OptionsManager.Import(aFiles[0]);
            // Updated only after Import returns, so a failing import keeps the previous folder. A
            // path without a directory part leaves the field null or empty, and the default folder
            // is used next time.
            initialDirectory = Path.GetDirectoryName(aFiles[0]);

            return CommandReturns.Ok;
        }

        public override bool CanExecute(object inParameter)
        {
            return ApplicationContext.Current.OptionsManager != null
                && ApplicationContext.OpenFileDialog != null
                && base.CanExecute(inParameter);
        }
        #endregion

        #region Command Members

        public override CommandOptions Options
        {
            get
            {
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
