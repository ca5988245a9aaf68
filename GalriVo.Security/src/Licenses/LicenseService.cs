using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Licenses;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Core.Data;
using GalriVo.Security.Properties;

namespace GalriVo.Security.Licenses
{
    /// <summary>
    /// Licence service: imports licence files (see <see cref="LicenseFile"/>), keeps the licences
    /// whose signature verifies with the public key it was built with, and answers the checks with
    /// them. A check is true only for a licence whose signature verifies and that fits the product,
    /// the device, the software feature, the licence types and the date. When a check fails, the
    /// reason is posted to the notifications service under <see cref="NoLicenseNotificationId"/>
    /// or <see cref="ValidationErrorNotificationId"/>.
    /// Imported licences are kept in the Licenses folder of the settings directory and read again
    /// when the service runs.
    /// </summary>
    public sealed class LicenseService : Service, ILicenseService, IEquatable<LicenseService>
    {
        #region Constants

        /// <summary>
        /// Identifier of the notification telling why a licence was refused or does not fit.
        /// </summary>
        public static readonly Guid ValidationErrorNotificationId = new Guid("E38EE277-D004-4EFF-8AF7-392EF0306B8D");

        /// <summary>
        /// Identifier of the notification telling that no licence is installed.
        /// </summary>
        public static readonly Guid NoLicenseNotificationId = new Guid("71332399-5D65-4B01-AC13-2F0CEAA029EF");

        /// <summary>
        /// Separator of the reasons in a notification (the one its readers split on).
        /// </summary>
        private const string ReasonSeparator = " ; ";

        private const string LicensesDirectoryName = "Licenses";

        private const string LicenseFileExtension = ".lic";

        #endregion

        #region Fields

        private readonly string publicKey;

        private readonly List<LicenseFile.Entry> entries;

        private readonly object entriesLock = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseService"/> class.
        /// </summary>
        /// <param name="inPublicKey">The ECDSA public key that signs the licences, in base64 SubjectPublicKeyInfo form.</param>
        public LicenseService(string inPublicKey)
            : base()
        {
            publicKey = inPublicKey;
            entries = new List<LicenseFile.Entry>();
        }

        public LicenseService(LicenseService inLicenseService)
            : this(inLicenseService, null)
        {
        }

        public LicenseService(LicenseService inLicenseService, CopyingInfos inInfos)
            : base(inLicenseService, inInfos)
        {
            publicKey = inLicenseService.publicKey;
            lock (inLicenseService.entriesLock)
            {
                entries = new List<LicenseFile.Entry>(inLicenseService.entries);
            }
        }

        #endregion

        #region ILicenseService Members

        public IEnumerable<ILicenseData> Licenses
        {
            get
            {
                lock (entriesLock)
                {
                    return entries.Select(e => (ILicenseData)e.Data).ToList();
                }
            }
        }

        public bool HasValidLicense => Check();

        public bool HasFreeLicense => Check(ApplicationContext.Current.ProductName, null, null, new LicenseType[] { LicenseType.Free }, null);

        public bool Check()
        {
            return Check(ApplicationContext.Current.ProductName, null, null, null, null);
        }

        public bool Check(string inDeviceId)
        {
            return Check(ApplicationContext.Current.ProductName, inDeviceId, null, null, null);
        }

        public bool Check(string inDeviceId, string inSoftwareFeature)
        {
            return Check(ApplicationContext.Current.ProductName, inDeviceId, inSoftwareFeature, null, null);
        }

        public bool Check(string inProduct, string inDeviceId, string inSoftwareFeature)
        {
            return Check(inProduct, inDeviceId, inSoftwareFeature, null, null);
        }

        public bool Check(LicenseType[] inAllowedLicenseTypes, LicenseType[] inNotAllowedLicenseTypes)
        {
            return Check(ApplicationContext.Current.ProductName, null, null, inAllowedLicenseTypes, inNotAllowedLicenseTypes);
        }

        /// <summary>
        /// A null device stands for this device: a licence bound to a device fits only that device.
        /// A null or empty feature asks for none; a licence with no features covers every feature of
        /// its product. Null licence type lists allow every type.
        /// </summary>
        public bool Check(string inProduct, string inDeviceId, string inSoftwareFeature, LicenseType[] inAllowedLicenseTypes, LicenseType[] inNotAllowedLicenseTypes)
        {
            string deviceId = inDeviceId ?? ApplicationContext.Current.DeviceClientInfosHelper?.Id;

            LicenseFile.Entry[] licenses;
            lock (entriesLock)
            {
                licenses = entries.ToArray();
            }

            if (licenses.Length == 0)
            {
                Notify(NoLicenseNotificationId, GalriVo.Base.Properties.Resources.LicenseService_NoLicense, string.Format(Resources.LicenseService_NoLicense_F1, inProduct));
                return false;
            }

            var reasons = new List<string>(licenses.Length);
            foreach (LicenseFile.Entry license in licenses)
            {
                string reason = LicenseFile.Verify(license, publicKey) ? GetMismatch(license.Data, inProduct, deviceId, inSoftwareFeature, inAllowedLicenseTypes, inNotAllowedLicenseTypes) : Resources.LicenseService_BadSignature;
                if (reason == null)
                {
                    DeleteNotification(NoLicenseNotificationId);
                    DeleteNotification(ValidationErrorNotificationId);
                    return true;
                }
                reasons.Add(reason);
            }

            DeleteNotification(NoLicenseNotificationId);
            Notify(ValidationErrorNotificationId, GalriVo.Base.Properties.Resources.LicenseService_ValidationFailures, string.Join(ReasonSeparator, reasons));
            return false;
        }

        /// <summary>
        /// No licence server is known to this service, so nothing can be downloaded.
        /// </summary>
        public ImportReturn DownloadAndImport(string inEmail, string inCode, string inHardwareId, string inProductShortName, string inSoftwareShortName)
        {
            Notify(ValidationErrorNotificationId, GalriVo.Base.Properties.Resources.LicenseService_ValidationFailures, Resources.LicenseService_CanNotDownload);
            return ImportReturn.CanNotDownload;
        }

        public Task<ImportReturn> DownloadAndImportAsync(string inEmail, string inCode, string inHardwareId, string inProductShortName, string inSoftwareShortName, CancellationToken inCancellationToken)
        {
            if (inCancellationToken.IsCancellationRequested)
                return Task.FromResult(ImportReturn.Cancel);
            return Task.FromResult(DownloadAndImport(inEmail, inCode, inHardwareId, inProductShortName, inSoftwareShortName));
        }

        /// <summary>
        /// Imports a licence file's text. A text that is no licence file, a licence without
        /// signature or whose signature does not verify is refused (Error) with its reason posted
        /// under <see cref="ValidationErrorNotificationId"/>; a licence already there gives
        /// FileAlreadyImported.
        /// </summary>
        public ImportReturn ImportFromString(string inString)
        {
            return Import(inString, true);
        }

        public Task<ImportReturn> ImportFromStringAsync(string inString, CancellationToken inCancellationToken)
        {
            if (inCancellationToken.IsCancellationRequested)
                return Task.FromResult(ImportReturn.Cancel);
            return Task.FromResult(ImportFromString(inString));
        }

        public ImportReturn ImportFromFile(string inFilename)
        {
            if (string.IsNullOrEmpty(inFilename) || !File.Exists(inFilename))
                return ImportReturn.FileDoesNotExist;

            string text;
            try
            {
                text = File.ReadAllText(inFilename);
            }
            catch (UnauthorizedAccessException)
            {
                return ImportReturn.UnauthorizedAccess;
            }
            catch (IOException)
            {
                return ImportReturn.Error;
            }
            return ImportFromString(text);
        }

        public Task<ImportReturn> ImportFromFileAsync(string inFilename, CancellationToken inCancellationToken)
        {
            if (inCancellationToken.IsCancellationRequested)
                return Task.FromResult(ImportReturn.Cancel);
            return Task.FromResult(ImportFromFile(inFilename));
        }

        public bool DeleteLicense(Guid inLicenseId)
        {
            lock (entriesLock)
            {
                if (entries.RemoveAll(e => e.Data.Identifier == inLicenseId) == 0)
                    return false;
            }

            string directory = GetLicensesDirectory();
            if (directory != null)
            {
                try
                {
                    File.Delete(Path.Combine(directory, inLicenseId.ToString("D") + LicenseFileExtension));
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    // The licence is gone from the service; a file that could not be deleted comes back at the next run.
                }
            }
            return true;
        }

        public string ExportToString(Guid inLicenseId)
        {
            lock (entriesLock)
            {
                return entries.FirstOrDefault(e => e.Data.Identifier == inLicenseId)?.Text;
            }
        }

        public event LicenseLoadedEventHandler LicenseLoaded;

        #endregion

        #region Methods

        /// <summary>
        /// Reads the licences kept in the settings directory.
        /// </summary>
        protected override bool DoRun()
        {
            string directory = GetLicensesDirectory();
            if (directory != null && Directory.Exists(directory))
            {
                foreach (string file in Directory.GetFiles(directory, "*" + LicenseFileExtension))
                {
                    try
                    {
                        Import(File.ReadAllText(file), false);
                    }
                    catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                    {
                        // An unreadable file is skipped.
                    }
                }
            }
            return base.DoRun();
        }

        private ImportReturn Import(string inText, bool inKeep)
        {
            if (!LicenseFile.TryRead(inText, out LicenseFile.Entry entry))
                return Refuse(Resources.LicenseService_InvalidLicense);
            if (entry.Signature == null)
                return Refuse(Resources.LicenseService_NotSigned);
            if (!LicenseFile.Verify(entry, publicKey))
                return Refuse(Resources.LicenseService_BadSignature);

            lock (entriesLock)
            {
                if (entries.Any(e => e.Data.Identifier == entry.Data.Identifier))
                    return ImportReturn.FileAlreadyImported;
                entries.Add(entry);
            }

            if (inKeep)
                Keep(entry);

            LicenseLoaded?.Invoke(this, new LicenseLoadedEventArgs(this));
            return ImportReturn.Ok;
        }

        private ImportReturn Refuse(string inReason)
        {
            Notify(ValidationErrorNotificationId, GalriVo.Base.Properties.Resources.LicenseService_ValidationFailures, inReason);
            return ImportReturn.Error;
        }

        private void Keep(LicenseFile.Entry inEntry)
        {
            string directory = GetLicensesDirectory();
            if (directory == null)
                return;
            try
            {
                Directory.CreateDirectory(directory);
                File.WriteAllText(Path.Combine(directory, inEntry.Data.Identifier.ToString("D") + LicenseFileExtension), inEntry.Text);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                LogHelper.Exception(nameof(LicenseService), exception);
            }
        }

        private static string GetLicensesDirectory()
        {
            string settingsDirectory = ApplicationContext.Current.SettingsDirectory;
            return string.IsNullOrEmpty(settingsDirectory) ? null : Path.Combine(settingsDirectory, LicensesDirectoryName);
        }

        /// <summary>
        /// Returns why a licence does not fit, or null when it fits.
        /// </summary>
        private static string GetMismatch(LicenseData inLicense, string inProduct, string inDeviceId, string inSoftwareFeature, LicenseType[] inAllowedLicenseTypes, LicenseType[] inNotAllowedLicenseTypes)
        {
            if (!string.Equals(inLicense.Product, inProduct, StringComparison.Ordinal))
                return string.Format(Resources.LicenseService_NotLicensedTo_F2, inLicense.Identifier, inProduct);
            if (!string.IsNullOrEmpty(inLicense.DeviceId) && !string.Equals(inLicense.DeviceId, inDeviceId, StringComparison.Ordinal))
                return string.Format(Resources.LicenseService_OtherDevice_F2, inLicense.Identifier, inDeviceId);
            if (inLicense.Expiration.ToUniversalTime() < DateTime.UtcNow)
                return string.Format(Resources.LicenseService_Expired_F2, inLicense.Identifier, inLicense.Expiration);
            if ((inAllowedLicenseTypes != null && !inAllowedLicenseTypes.Contains(inLicense.LicenseType)) || (inNotAllowedLicenseTypes != null && inNotAllowedLicenseTypes.Contains(inLicense.LicenseType)))
                return string.Format(Resources.LicenseService_TypeNotAllowed_F2, inLicense.Identifier, inLicense.LicenseType);
            if (!string.IsNullOrEmpty(inSoftwareFeature) && inLicense.Features != null && inLicense.Features.Count > 0 && !inLicense.Features.ContainsKey(inSoftwareFeature))
                return string.Format(Resources.LicenseService_FeatureMissing_F2, inLicense.Identifier, inSoftwareFeature);
            return null;
        }

        private static void Notify(Guid inIdentifier, string inTitle, string inDescription)
        {
            INotificationsService notificationsService = ApplicationContext.Current.NotificationsService;
            notificationsService?.Notify(new NotificationData(inTitle, inDescription, NotificationLevel.Error, inIdentifier));
        }

        private static void DeleteNotification(Guid inIdentifier)
        {
            ApplicationContext.Current.NotificationsService?.DeleteNotification(inIdentifier);
        }

        public override string ToString()
        {
            return GalriVo.Base.Properties.Resources.LicenseService_Title;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LicenseService);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public bool Equals(LicenseService other)
        {
            if (other == null)
                return false;
            if (!string.Equals(publicKey, other.publicKey, StringComparison.Ordinal))
                return false;
            return base.Equals(other);
        }

        public override object Clone()
        {
            return new LicenseService(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new LicenseService(this, inInfos);
        }

        protected override void Dispose(bool disposing)
        {
            // Nothing to release
        }

        #endregion
    }
}
