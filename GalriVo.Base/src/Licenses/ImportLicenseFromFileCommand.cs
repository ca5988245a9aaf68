/*
 * Imports a licence from a file path given in an ImportLicenseFromFileCommandParameters object,
 * with no dialog, and reports the outcome in a message box. CanExecute and Invoke apply the same
 * tests: a licence service for CanExecute, then a non-empty path and a file that the application's
 * FileHelper reports as existing.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using GalriVo.Base.UI;

namespace GalriVo.Base.Licenses
{
    [Command()]
    public sealed class ImportLicenseFromFileCommand : Commands.Command
    {
        public override string Title { get { return Properties.Resources.Command_ImportLicense; } }
        public override string ToolTip { get { return Properties.Resources.Command_ImportLicense; } }
        public override string ImageResourceName { get { return "GalriVo.Base.Images.importlicense"; } }

        public override LicenseType[] NotAllowedLicenseTypes
        {
            get
            {
                return Commands.Command.EmptyLicenseTypes;
            }
        }

        public ImportLicenseFromFileCommand()
            : base(typeof(ImportLicenseFromFileCommand).FullName, "Command_Category_License")
        { }

        public ImportLicenseFromFileCommand(ImportLicenseFromFileCommand inImportLicenseFromFileCommand)
            : base(inImportLicenseFromFileCommand)
        { }

        public override bool CanExecute(object inParameter)
        {
            if (ApplicationContext.Current.LicenseService == null)
                return false;
            var infos = inParameter as ImportLicenseFromFileCommandParameters;
            if (infos == null)
                return false;
            if (string.IsNullOrEmpty(infos.LicenseFilePath))
                return false;
            // The existence test goes through the application's FileHelper before the service ever
            // sees the path.
            if (!ApplicationContext.Current.FileHelper.FileExists(infos.LicenseFilePath))
                return false;
            return base.CanExecute(inParameter);
        }

        protected override Commands.CommandReturns Invoke(ICommandContext inContext)
        {
            var infos = inContext.OriginalParameter as ImportLicenseFromFileCommandParameters;
            // The tests are repeated because the file can disappear between CanExecute and Invoke.
            // Here a failed test returns Error without showing any message.
            if (infos == null)
                return CommandReturns.Error;
            if (string.IsNullOrEmpty(infos.LicenseFilePath))
                return CommandReturns.Error;
            if (!ApplicationContext.Current.FileHelper.FileExists(infos.LicenseFilePath))
                return CommandReturns.Error;
            var returns = ApplicationContext.Current.LicenseService.ImportFromFile(infos.LicenseFilePath);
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
            var parameters = new MsgBoxParameters()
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
            ApplicationContext.MessageBox(inContext.Owner, parameters);
            // Ok is returned after the message is shown, including when the import failed.
            return CommandReturns.Ok;
        }

        public override CommandOptions Options
        {
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation; }
        }

        protected override string GetSoftwareFeature()
        {
            return "System";
        }

        /// <summary>
        /// Supplies the empty parameter object that FillParameter then fills from a path string.
        /// </summary>
        public override ICommandParameters CreateParameters()
        {
            return new ImportLicenseFromFileCommandParameters();
        }
    }
}
