using System;

using GalriVo.Base.Licenses;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IDisplayableLicense"/> interface define basic behavior for <see cref="LicenseData"/> implementation.
  /// </summary>
  public interface IDisplayableLicense
  {
    /// <summary>
    /// Product identifier for this license.
    /// </summary>
    Guid Identifier { get; }

    /// <summary>
    /// The principal product linked to the license.
    /// </summary>
    string Product { get; }

    /// <summary>
    /// The type of license.
    /// </summary>
    LicenseType LicenseType { get; }

    /// <summary>
    /// Device identifier if the license is deviceId based.
    /// </summary>
    string DeviceId { get; }

    /// <summary>
    /// Additional features of the license.
    /// </summary>
    string[] FeatureArray { get; }

    /// <summary>
    /// Deadline of the license if the licence is DateExpiration based.
    /// </summary>
    DateTime Deadline { get; }

    /// <summary>
    /// Is the license revoked.
    /// </summary>
    bool Revoked { get; }
  }
}
