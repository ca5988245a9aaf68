/*
 * Turns each data interface into its concrete class. If the argument already is that class, it is
 * returned by a cast. Otherwise a new concrete object is built by the constructor that takes the
 * interface. Code that calls these methods can then work with the concrete type, whatever
 * implementation it was given.
 */
using GalriVo.Base.Data;
using GalriVo.Core.Data;

namespace GalriVo.Base.Extensions;

public static class DataExtensions
{
    /// <summary>
    /// A null argument is not the concrete type, so it goes to the constructor rather than being
    /// returned as null; the same holds for every overload below.
    /// </summary>
    public static SensorData Convert(this ISensorData inSensorData)
        => (inSensorData is not SensorData ? new SensorData(inSensorData) : (SensorData)inSensorData);

    public static MeasureData Convert(this IMeasureData inMeasureData)
        => (inMeasureData is not MeasureData ? new MeasureData(inMeasureData) : (MeasureData)inMeasureData);

    public static MemberData Convert(this IMemberData inMemberData)
        => (inMemberData is not MemberData ? new MemberData(inMemberData) : (MemberData)inMemberData);
        
    public static CryptoKeyPairData Convert(this ICryptoKeyPairData inCryptoKeyPairData)
        => (inCryptoKeyPairData is not CryptoKeyPairData ? new CryptoKeyPairData(inCryptoKeyPairData) : (CryptoKeyPairData)inCryptoKeyPairData);
        
    public static LicenseData Convert(this ILicenseData inLicenseData)
        => (inLicenseData is not LicenseData ? new LicenseData(inLicenseData) : (LicenseData)inLicenseData);
        
    public static SettingsData Convert(this ISettingsData inSettingsData)
        => (inSettingsData is not SettingsData ? new SettingsData(inSettingsData) : (SettingsData)inSettingsData);

    public static NotificationData Convert(this INotificationData inNotificationData)
        => (inNotificationData is not NotificationData ? new NotificationData(inNotificationData) : (NotificationData)inNotificationData);
        
    public static LogItemData Convert(this ILogItemData inLogItemData)
        => (inLogItemData is not LogItemData ? new LogItemData(inLogItemData) : (LogItemData)inLogItemData);
}
