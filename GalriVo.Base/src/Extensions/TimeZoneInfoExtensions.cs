using System;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Time zone helpers.
    /// </summary>
    public static class TimeZoneInfoExtensions
    {
        /// <summary>
        /// Gets the Olson (IANA) name of a time zone, e.g. "Europe/Paris" for "Romance Standard
        /// Time"; a zone without a known Olson name keeps its own id.
        /// </summary>
        public static string TimeZoneInfoToOlsonTimeZone(this TimeZoneInfo inTimeZoneInfo)
        {
            if (inTimeZoneInfo.HasIanaId)
            {
                return inTimeZoneInfo.Id;
            }
            return TimeZoneInfo.TryConvertWindowsIdToIanaId(inTimeZoneInfo.Id, out string ianaId) ? ianaId : inTimeZoneInfo.Id;
        }
    }
}
