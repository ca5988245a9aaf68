/*
 * Handles licence links of the form prefix/action/email/code: TryParseEmailAndCode splits and
 * checks such a string, and the parameters class uses it to fill Email and Code. When the command
 * runs, Invoke sends those values, with this device's id and the product names, to the licence
 * service's DownloadAndImport. Invoke turns the service's result into a message box text and icon.
 * The same file also holds the path-only parameters used by ImportLicenseFromFileCommand.
 */
using System;
using GalriVo.Base.Commands;
using GalriVo.Base.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Base.UI;

namespace GalriVo.Base.Licenses
{
    [Command()]
    public sealed class DownloadAndImportLicenseFromUriCommand : Commands.Command
    {
        /// <summary>
        /// Removed from the front of a link before it is split. The action segment that follows it
        /// stays in the string and is checked by CheckAction.
        /// </summary>
        private const string LicenseLinkPrefix = "rcadtouch://license/";
        /// <summary>
        /// Equals LicenseLinkPrefix followed by the download action, so links built with it parse
        /// back through TryParseEmailAndCode.
        /// </summary>
        public const string DownloadLicenseLinkPrefix = "rcadtouch://license/download/";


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

        public DownloadAndImportLicenseFromUriCommand()
            : base(typeof(DownloadAndImportLicenseFromUriCommand).FullName, "Command_Category_License")
        { }

        public DownloadAndImportLicenseFromUriCommand(DownloadAndImportLicenseFromUriCommand inDownloadAndImportLicenseCommand)
            : base(inDownloadAndImportLicenseCommand)
        { }

        /// <summary>
        /// Refuses when no licence service is set or no parameter object is given. The parameter's
        /// type is only tested later, in Invoke.
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            if (ApplicationContext.Current.LicenseService == null)
                return false;
            var infos = inParameter as DownloadAndImportLicenseFromUriCommandParameters;
            if (inParameter == null)
                return false;
            return base.CanExecute(inParameter);
        }

        protected override Commands.CommandReturns Invoke(ICommandContext inContext)
        {
            // A parameter of another type ends with Error before the service is called.
            var infos = inContext.OriginalParameter as DownloadAndImportLicenseFromUriCommandParameters;
            if (infos == null)
                return CommandReturns.Error;
            var localConnectId = ApplicationContext.Current.DeviceClientInfosHelper.Id;
            var productName = ApplicationContext.Current.ProductName;
            var productShortName = ApplicationContext.Current.ProductShortName;
            // The service result drives both the message text and its icon.
            var returns = ApplicationContext.Current.LicenseService.DownloadAndImport(infos.Email, infos.Code, localConnectId, productName, productShortName);
            LogHelper.Log("DownloadAndImportLicenseFromUriCommand", $"DownloadAndImport > {returns}", GalriVo.Core.Logs.LogType.Trace);
            var text = returns == ImportReturn.Ok ? Properties.Resources.Command_ImportLicense_Success : Properties.Resources.Command_ImportLicense_Fail;
            // Only these four failure results get a detail line after a blank line. Any other
            // non-Ok result shows the generic failure text alone.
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
            // The context's presenter is preferred. If it has none, a modal presenter is requested
            // from the application context, and msgbox stays null if that also fails.
            var msgbox = inContext.MessageBoxPresenter;
            if (msgbox == null)
                ApplicationContext.Current.TryGetPresenter(PresenterDisplay.Modal, out msgbox);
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
                MessageBoxPresenter = msgbox
            };
            ApplicationContext.MessageBox(inContext.Owner, parameters);
            // Ok is returned once the message is shown, whatever the import result was.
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

        public override ICommandParameters CreateParameters()
        {
            return new DownloadAndImportLicenseFromUriCommandParameters();
        }

        public static string GetDownloadLicenseLink(string inEmail, string inCode, bool inPrefix)
        {
            if (inPrefix)
                return DownloadLicenseLinkPrefix + inEmail + "/" + inCode;
            return inEmail + "/" + inCode;
        }

        public static bool TryParseEmailAndCode(string inString, out string outAction, out string outEmail, out string outCode)
        {
            outAction = null;
            outEmail = null;
            outCode = null;
            if (string.IsNullOrEmpty(inString))
                return false;
            var infosS = inString;
            if (infosS.StartsWith(LicenseLinkPrefix))
                infosS = infosS.Replace(LicenseLinkPrefix, "");
            var infos = infosS.Split('/');
            // Exactly three segments are required, so an email or code that contains '/' makes the
            // parse fail.
            if (infos.Length != 3)
                return false;
            var action = infos[0];
            var email = infos[1];
            var code = infos[2];
            if (!CheckAction(action))
                return false;
            if (!CheckEmail(email))
                return false;
            if (!CheckCode(code))
                return false;
            // The outputs are set only after all three checks pass, so on any failure they stay
            // null.
            outAction = action;
            outEmail = email;
            outCode = code;
            return true;
        }

        public static bool CheckAction(string inAction)
        {
            // The comparison is case-sensitive, so "Download" is rejected.
            if (string.Equals(inAction, "download", StringComparison.InvariantCulture))
                return true;
            return false;
        }

        public static bool CheckEmail(string inEmail)
        {
            if (string.IsNullOrEmpty(inEmail))
                return false;
            // The format test is left to the IsValid extension with the EmailAddress pattern.
            return inEmail.IsValid(Regex.PatternType.EmailAddress);
        }

        public static bool CheckCode(string inCode)
        {
            // Accepts any four characters that int.TryParse reads as an integer, such as "0042".
            // The parsed number is discarded, so leading zeros survive in the returned string.
            // Default parsing also admits a sign or surrounding spaces, so "-123" passes.
            if (string.IsNullOrEmpty(inCode))
                return false;
            if (inCode.Length != 4)
                return false;
            int deviceIdentifier;
            if (!int.TryParse(inCode, out deviceIdentifier))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Holds the licence file path for ImportLicenseFromFileCommand. It is filled from a plain
    /// string parameter.
    /// </summary>
    [Serializable]
    public sealed class ImportLicenseFromFileCommandParameters : CommandParameters
    {
        public string LicenseFilePath { get; set; }

        public ImportLicenseFromFileCommandParameters()
        {
            this.LicenseFilePath = null;
        }

        public ImportLicenseFromFileCommandParameters(string inLicenseFilePath)
        {
            this.LicenseFilePath = inLicenseFilePath;
        }

        public ImportLicenseFromFileCommandParameters(ImportLicenseFromFileCommandParameters inDownloadAndImportLicenseFromUriCommandParameter)
            : base(inDownloadAndImportLicenseFromUriCommandParameter)
        {
            this.LicenseFilePath = inDownloadAndImportLicenseFromUriCommandParameter.LicenseFilePath;
        }

        public override bool FillParameter(object inParameter)
        {
            // Non-string input is refused and leaves the path unchanged. A string, even an empty
            // one, is stored as is; ImportLicenseFromFileCommand checks it.
            if (!(inParameter is string))
                return false;
            this.LicenseFilePath = (string)inParameter;
            return base.FillParameter(inParameter);
        }

        public override object Clone()
        {
            return new ImportLicenseFromFileCommandParameters(this);
        }
    }
    /// <summary>
    /// Holds the email and code for the download command, given directly or taken from a link
    /// parsed by TryParseEmailAndCode.
    /// </summary>
    [Serializable]
    public sealed class DownloadAndImportLicenseFromUriCommandParameters : CommandParameters
    {
        public string Email { get; set; }
        public string Code { get; set; }

        public DownloadAndImportLicenseFromUriCommandParameters()
        {
            this.Email = null;
            this.Code = null;
        }

        public DownloadAndImportLicenseFromUriCommandParameters(string inUri)
        {
            string action;
            string email;
            string code;
            // When the link does not parse, Email and Code both end up null. TryCreateFromUri
            // reports that case with a false result instead.
            DownloadAndImportLicenseFromUriCommand.TryParseEmailAndCode(inUri, out action, out email, out code);
            this.Email = email;
            this.Code = code;
        }

        public DownloadAndImportLicenseFromUriCommandParameters(string inEmail, string inCode)
        {
            this.Email = inEmail;
            this.Code = inCode;
        }

        public DownloadAndImportLicenseFromUriCommandParameters(DownloadAndImportLicenseFromUriCommandParameters inDownloadAndImportLicenseFromUriCommandParameter)
            : base(inDownloadAndImportLicenseFromUriCommandParameter)
        {
            this.Email = inDownloadAndImportLicenseFromUriCommandParameter.Email;
            this.Code = inDownloadAndImportLicenseFromUriCommandParameter.Code;
        }

        public static bool TryCreateFromUri(string inUri, out DownloadAndImportLicenseFromUriCommandParameters outDownloadAndImportLicenseFromUriCommandParameter)
        {
            outDownloadAndImportLicenseFromUriCommandParameter = null;
            string action;
            string email;
            string code;
            if (!DownloadAndImportLicenseFromUriCommand.TryParseEmailAndCode(inUri, out action, out email, out code))
                return false;
            // Repeats the action test that TryParseEmailAndCode already applies through
            // CheckAction.
            if (!string.Equals(action, "download"))
                return false;
            outDownloadAndImportLicenseFromUriCommandParameter = new DownloadAndImportLicenseFromUriCommandParameters(email, code);
            return true;
        }

        public override bool FillParameter(object inParameter)
        {
            // On refusal, Email and Code keep their earlier values.
            if (!(inParameter is string))
                return false;
            string action;
            string email;
            string code;
            if (!DownloadAndImportLicenseFromUriCommand.TryParseEmailAndCode((string)inParameter, out action, out email, out code))
                return false;
            if (!string.Equals(action, "download"))
                return false;
            this.Email = email;
            this.Code = code;
            return base.FillParameter(inParameter);
        }

        public override object Clone()
        {
            return new DownloadAndImportLicenseFromUriCommandParameters(this);
        }
    }
}
