using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Base.Types;
using GalriVo.Core.Services;
using GalriVo.Base.Data;
using GalriVo.Core.Attributes;
using System.Threading.Tasks;
using System.Threading;
using System.Runtime.Serialization;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Licenses
{
    /// <summary>
    /// Represents License types errors.
    /// </summary>
    [Flags]
    [DataContract]
    public enum LicenseErrors
    {
        /// <summary>
        /// No errors.
        /// </summary>
        [LocalisableDescription("LicenseError_None", typeof(Resources))]
        [EnumMember]
        None = 0,

        /// <summary>
        /// Licenses are expired.
        /// </summary>
        [LocalisableDescription("LicenseError_ExpiredLicense", typeof(Resources))]
        [EnumMember]
        ExpiredLicense = 1 << 0,
     
        /// <summary>
        /// The licenses are not for the required project owner or product.
        /// </summary>
        [LocalisableDescription("LicenseError_NotLicensedTo", typeof(Resources))]
        [EnumMember]
        NotLicensedTo = 1 << 1,
    }

    /// <summary>
    /// Defines handler for the LicenseLoaded event.
    /// </summary>
    /// <param name="inSender">The sender object.</param>
    /// <param name="inEventArgs">The event data.</param>
    /// <inheritdoc cref="System.EventHandler{TEventArgs}" />
    public delegate void LicenseLoadedEventHandler(object inSender, LicenseLoadedEventArgs inEventArgs);

    /// <summary>
    /// Represents a license service.
    /// </summary>
    /// <inheritdoc cref="IService" />
    /// <seealso cref="System.IDisposable" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public interface ILicenseService : IService
    {
        /// <summary>
        /// Gets the licenses container.
        /// </summary>
        IEnumerable<ILicenseData> Licenses { get; }

        /// <summary>
        /// Gets if there is a license that has not expired and valid license dates for this product.
        /// </summary>
        bool HasValidLicense  { get; }

        /// <summary>
        /// Gets if there is a free license.
        /// </summary>
        bool HasFreeLicense { get; }

        /// <summary>
        /// Checks current license with no intended device.
        /// </summary>
        bool Check();

        /// <summary>
        /// Checks current license for specified device ID.
        /// </summary>
        /// <param name="inDeviceId">The device ID.</param>
        bool Check(string inDeviceId);

        /// <summary>
        /// Checks current license for specified device ID and software feature.
        /// </summary>
        /// <param name="inDeviceId">The device ID.</param>
        /// <param name="inSoftwareFeature">The software feature.</param>
        bool Check(string inDeviceId, string inSoftwareFeature);

        /// <summary>
        /// Checks current license for specified product, device ID and software feature.
        /// </summary>
        /// <param name="inProduct">The product.</param>
        /// <param name="inDeviceId">The device ID.</param>
        /// <param name="inSoftwareFeature">The software feature.</param>
        bool Check(string inProduct, string inDeviceId, string inSoftwareFeature);

        /// <summary>
        /// Checks current license with no intended device and with specified allowed and not allowed license types.
        /// </summary>
        /// <param name="inAllowedLicenseTypes">Types of the in allowed license.</param>
        /// <param name="inNotAllowedLicenseTypes">Types of the in not allowed license.</param>
        /// <returns><c>true</c> if license is available and ok, <c>false</c> otherwise.</returns>
        bool Check(LicenseType[] inAllowedLicenseTypes, LicenseType[] inNotAllowedLicenseTypes);

        /// <summary>
        /// Checks current license for specified product allowed/not allowed license types, device ID and software feature.
        /// </summary>
        /// <param name="inProduct">The product.</param>
        /// <param name="inDeviceId">The device ID.</param>
        /// <param name="inSoftwareFeature">The software feature.</param>
        /// <param name="inAllowedLicenseTypes">Types of the in allowed license.</param>
        /// <param name="inNotAllowedLicenseTypes">Types of the in not allowed license.</param>
        /// <returns><c>true</c> if license is available and ok, <c>false</c> otherwise.</returns>
        bool Check(string inProduct, string inDeviceId, string inSoftwareFeature, LicenseType[] inAllowedLicenseTypes, LicenseType[] inNotAllowedLicenseTypes);

        /// <summary>
        /// Downloads and imports a license.
        /// </summary>
        /// <param name="inEmail">The purchase email.</param>
        /// <param name="inCode">The purchase code.</param>
        /// <param name="inHardwareId">The hardware ID.</param>
        /// <param name="inProductShortName">The product short name.</param>
        /// <param name="inSoftwareShortName">The software short name.</param>
        /// <exception cref="LicenseException">Could not download license.</exception>
        /// <returns>The import result.</returns>
        ImportReturn DownloadAndImport(string inEmail, string inCode, string inHardwareId, string inProductShortName, string inSoftwareShortName);

        /// <summary>
        /// Downloads and imports a license.
        /// </summary>
        /// <param name="inEmail">The purchase email.</param>
        /// <param name="inCode">The purchase code.</param>
        /// <param name="inHardwareId">The hardware ID.</param>
        /// <param name="inProductShortName">The product short name.</param>
        /// <param name="inSoftwareShortName">The software short name.</param>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <exception cref="LicenseException">Could not download license.</exception>
        /// <returns>The import result.</returns>
        Task<ImportReturn> DownloadAndImportAsync(string inEmail, string inCode, string inHardwareId, string inProductShortName, string inSoftwareShortName, CancellationToken inCancellationToken);

        /// <summary>
        /// Imports a license from string.
        /// </summary>
        /// <param name="inString">The string.</param>
        /// <returns>The import result.</returns>
        ImportReturn ImportFromString(string inString);

        /// <summary>
        /// Imports a license from string.
        /// </summary>
        /// <param name="inString">The string.</param>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <returns>The import result.</returns>
        Task<ImportReturn> ImportFromStringAsync(string inString, CancellationToken inCancellationToken);

        /// <summary>
        /// Imports a license from file.
        /// </summary>
        /// <param name="inFilename">The file name.</param>
        /// <returns>The import result.</returns>
        ImportReturn ImportFromFile(string inFilename);

        /// <summary>
        /// Imports a license from file.
        /// </summary>
        /// <param name="inFilename">The file name.</param>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <returns>The import result.</returns>
        Task<ImportReturn> ImportFromFileAsync(string inFilename, CancellationToken inCancellationToken);

        /// <summary>
        /// Deletes the licence represented by the specified identifier.
        /// </summary>
        /// <param name="inLicenseId">The license identifier.</param>
        bool DeleteLicense(Guid inLicenseId);

        /// <summary>
        /// Exports a licence to a string buffer.
        /// </summary>
        /// <param name="inLicenseId">The license identifier.</param>
        string ExportToString(Guid inLicenseId);

        /// <summary>
        /// Occurs when a license is loaded.
        /// </summary>
        event LicenseLoadedEventHandler LicenseLoaded;
    }
}
