/*
 * Lets the user pick a licence file in an open-file dialog, imports it through the licence
 * service, and reports the result in a message box. The dialog opens in a folder remembered per
 * command instance, and the copy constructor carries it over to copies. After each import attempt
 * Invoke sets that folder to the chosen file's folder. The first run starts in the expanded
 * user-profile "3D Objects" folder.
 */
using System;
using System.IO;
using GalriVo.Base.Commands;
using GalriVo.Base.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using GalriVo.Base.UI;

namespace GalriVo.Base.Licenses
{
    [Command()]
    public sealed class ImportLicenseCommand : Commands.Command
    {
        /// <summary>
        /// Expanded once, when the type is initialised. It is also the fallback whenever the
        /// remembered folder is null or empty.
        /// </summary>
        private static string DefaultDirectory = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\3D Objects");
        private string initialDirectory;

        public override string Title { get { return Properties.Resources.Command_ImportLicense; } }
        public override string ToolTip { get { return Properties.Resources.Command_ImportLicense; } }
        public override string Speech { get { return Properties.Resources.Command_ImportLicense_Speech; } }
        public override string ImageResourceName { get { return "GalriVo.Base.Images.importlicense"; } }

        public override LicenseType[] NotAllowedLicenseTypes
        {
            get
            {
                return Commands.Command.EmptyLicenseTypes;
            }
        }

        public ImportLicenseCommand()
            : base(typeof(ImportLicenseCommand).FullName, "Command_Category_License")
        {
            this.initialDirectory = DefaultDirectory;
        }

        public ImportLicenseCommand(ImportLicenseCommand inImportLicenseCommand)
            : base(inImportLicenseCommand)
        {
            this.initialDirectory = inImportLicenseCommand.initialDirectory;
        }

        protected override Commands.CommandReturns Invoke(ICommandContext inContext)
        {
            var openFileDialog = ApplicationContext.OpenFileDialog;
            // A null dialog delegate gives None. CanExecute already refuses this case, so this
            // guards direct calls.
            if (openFileDialog == null)
                return CommandReturns.None;
            var parameters = new OpenFileDialogParameters()
            {
                Title = Properties.Resources.Command_ImportLicense_ChooseFileTitle,
                InitialDirectory = (string.IsNullOrEmpty(this.initialDirectory) ? DefaultDirectory : this.initialDirectory),
                DefaultExt = ".lic",
                Multiselect = false,
                OpenFileDialogPresenter = inContext.OpenFileDialogPresenter,
            };
            var userFileNames = openFileDialog(parameters);
            // A null or empty result, or an empty first name, counts as a cancelled dialog. Only
            // the first name is used, since Multiselect is false.
            if (userFileNames == null || userFileNames.Length == 0 || string.IsNullOrEmpty(userFileNames[0]))
                return CommandReturns.Cancel;
            var returns = ApplicationContext.Current.LicenseService.ImportFromFile(userFileNames[0]);
            // Set even when the import fails. Example: "C:\Lic\a.lic" gives "C:\Lic" for the next
            // dialog.
            this.initialDirectory = Path.GetDirectoryName(userFileNames[0]);
            var text = returns == ImportReturn.Ok ? Properties.Resources.Command_ImportLicense_Success : Properties.Resources.Command_ImportLicense_Fail;
            // Only these four results get a detail line; any other failure shows the generic text.
            switch (returns)
            {
                case ImportReturn.FileDoesNotExist:
                    text += "\n\n" + Properties.Resources.Command_ImportLicense_FileDoesNotExist;
                    break;
                case ImportReturn.FileAlreadyImported:
                    text += "\n\n" + Properties.Resources.Command_ImportLicense_FileAlreadyImported;
                    break;
                case ImportReturn.UnauthorizedAccess:
                    text += "\n\n" + Properties.Resources.Command_ImportLicense_UnauthorizedAccess;
                    break;
                case ImportReturn.CanNotDownload:
                    text += "\n\n" + Properties.Resources.Command_ImportLicense_CanNotDownload;
                    break;
            }
            var msg = new MsgBoxParameters()
            {
                Title = Properties.Resources.Command_ImportLicense,
                Text = text,
                Button = MsgBoxButton.Ok,
                Icon = (returns == ImportReturn.Ok ? MsgBoxIcon.Check : MsgBoxIcon.Warning),
                DefaultButton = MsgBoxReturn.Ok,
                CustomTextFirstButton = null,
                CustomTextSecondButton = null,
                CustomTextThirdButton = null,
                MessageBoxPresenter = inContext.MessageBoxPresenter
            };
            // Returns Ok after the message, whatever the import result. Unlike the download
            // command, there is no fallback when the context has no presenter.
            ApplicationContext.MessageBox(inContext.Owner, msg);
            return CommandReturns.Ok;
        }

        /// <summary>
        /// Requires both a licence service and a dialog delegate. Invoke calls the service without
        /// checking it for null.
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            if (ApplicationContext.Current.LicenseService == null)
                return false;
            if (ApplicationContext.OpenFileDialog == null)
                return false;
            return base.CanExecute(inParameter);
        }

        public override CommandOptions Options
        {
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation; }
        }

        protected override string GetSoftwareFeature()
        {
            return "System";
        }
    }
}
