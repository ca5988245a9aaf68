/*
 * Implements the licence service as a set of constant answers: each query, check and import
 * returns a fixed negative value and ignores its arguments. The asynchronous imports hand back
 * already completed tasks holding the same result as their synchronous partners. Copying goes
 * through the copy constructors, which pass everything to the Service base. Equality is left to
 * Service.Equals, while the hash code comes from object identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Services;
using GalriVo.Base.Types;

namespace GalriVo.Base.Licenses
{
    /// <summary>
    /// Default licence service of the application context, used until a real licence service is
    /// set through ApplicationContext.GetLicenseService. It holds no licence and grants nothing:
    /// every check fails and every import is refused.
    /// </summary>
    public sealed class FakeLicenseService : Service, ILicenseService, IEquatable<FakeLicenseService>
    {
        #region Constructors

        public FakeLicenseService()
            : base()
        {
        }

        /// <summary>
        /// Delegates to the two-argument copy constructor with null copying infos, so Clone and
        /// this constructor build the copy the same way.
        /// </summary>
        public FakeLicenseService(FakeLicenseService inFakeLicenseService)
            : this(inFakeLicenseService, null)
        {
        }

        public FakeLicenseService(FakeLicenseService inFakeLicenseService, CopyingInfos inInfos)
            : base(inFakeLicenseService, inInfos)
        {
        }

        #endregion

        #region ILicenseService Members

        /// <summary>
        /// Always empty.
        /// </summary>
        public IEnumerable<ILicenseData> Licenses => Enumerable.Empty<ILicenseData>();

        /// <summary>
        /// Both flags are false, so callers see neither a paid nor a free licence.
        /// </summary>
        public bool HasValidLicense => false;

        public bool HasFreeLicense => false;

        /// <summary>
        /// Each Check overload returns false without reading its arguments, so null or empty
        /// strings and arrays cause no exception.
        /// </summary>
        public bool Check() => false;

        public bool Check(string inDeviceId) => false;

        public bool Check(string inDeviceId, string inSoftwareFeature) => false;

        public bool Check(string inProduct, string inDeviceId, string inSoftwareFeature) => false;

        public bool Check(LicenseType[] inAllowedLicenseTypes, LicenseType[] inNotAllowedLicenseTypes) => false;

        public bool Check(string inProduct, string inDeviceId, string inSoftwareFeature, LicenseType[] inAllowedLicenseTypes, LicenseType[] inNotAllowedLicenseTypes) => false;

        public ImportReturn DownloadAndImport(string inEmail, string inCode, string inHardwareId, string inProductShortName, string inSoftwareShortName) => ImportReturn.Error;

        /// <summary>
        /// Task.FromResult yields a task that is already complete, so awaiting it never waits and
        /// the cancellation token is never observed.
        /// </summary>
        public Task<ImportReturn> DownloadAndImportAsync(string inEmail, string inCode, string inHardwareId, string inProductShortName, string inSoftwareShortName, CancellationToken inCancellationToken) => Task.FromResult(ImportReturn.Error);

        public ImportReturn ImportFromString(string inString) => ImportReturn.Error;

        public Task<ImportReturn> ImportFromStringAsync(string inString, CancellationToken inCancellationToken) => Task.FromResult(ImportReturn.Error);

        public ImportReturn ImportFromFile(string inFilename) => ImportReturn.Error;

        public Task<ImportReturn> ImportFromFileAsync(string inFilename, CancellationToken inCancellationToken) => Task.FromResult(ImportReturn.Error);

        /// <summary>
        /// There is no licence to delete.
        /// </summary>
        public bool DeleteLicense(Guid inLicenseId) => false;

        /// <summary>
        /// There is no licence to export.
        /// </summary>
        public string ExportToString(Guid inLicenseId) => null;

        /// <summary>
        /// Never raised: no licence is ever loaded.
        /// </summary>
        public event LicenseLoadedEventHandler LicenseLoaded
        {
            // The empty accessors keep no reference to subscribed handlers, so subscribing and
            // unsubscribing have no effect.
            add { }
            remove { }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return Properties.Resources.LicenseService_Title;
        }

        public override bool Equals(object obj)
        {
            // The as cast turns an object of any other type, or null, into null, which the typed
            // Equals answers with false.
            return Equals(obj as FakeLicenseService);
        }

        public override int GetHashCode()
        {
            // The identity hash depends only on this instance, not on any state compared by
            // base.Equals.
            return RuntimeHelpers.GetHashCode(this);
        }

        public bool Equals(FakeLicenseService other)
        {
            if (other == null)
                return false;
            // The class declares no fields of its own, so equality is decided entirely by
            // Service.Equals.
            return base.Equals(other);
        }

        public override object Clone()
        {
            return new FakeLicenseService(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new FakeLicenseService(this, inInfos);
        }

        protected override void Dispose(bool disposing)
        {
            // Nothing to release
        }

        #endregion
    }
}
