using System;

namespace GalriVo.Base.Licenses
{
    /// <summary>
    /// Thrown when a licence operation fails, for instance when a licence could not be downloaded.
    /// Commands catch it and log it.
    /// </summary>
    public class LicenseException : Exception
    {
    }
}
