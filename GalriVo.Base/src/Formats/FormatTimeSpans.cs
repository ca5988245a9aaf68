using GalriVo.Base.Context;
using GalriVo.Base.Properties;
using System;

namespace GalriVo.Base.Formats
{
    /// <summary>
    /// Used to format a TimeSpan parameter
    /// </summary>
    public static class FormatTimeSpans
    {
        /// <summary>
        /// The "c" constant TimeSpan format string defines a culture-invariant TimeSpan format that 
        /// uses the invariant culture and is always the same, regardless of the formatting conventions 
        /// of an application's current culture or the culture supplied by a format provider.
        /// </summary>
        public const string Constant = "c";

        /// <summary>
        /// The general short "g" TimeSpan format string is "[-][d:]h:mm:ss". Its formatting behavior
        /// is equivalent to a custom TimeSpan format string, except that it can include a sign, and a
        /// fractional part for days is not defined.
        /// </summary>
        public const string GeneralShort = "g";

        /// <summary>
        /// the general long "G" TimeSpan format string is "[-]d:hh:mm:ss.fffffff". Its formatting
        /// behavior is equivalent to a custom TimeSpan format string, except that it can include a
        /// sign and the fractional part for days is not defined.
        /// </summary>
        public const string GeneralLong = "G";

        /// <summary>
        /// Format minus date TimeSpan
        /// </summary>
        /// <param name="inTimeSpan">The time span to format</param>
        /// <returns>The formatted string</returns>
        public static string FormatAgo(this TimeSpan inTimeSpan)
        {
            // at least one day
            if (inTimeSpan.Days > 0) {
                // Checks run from the largest unit down, so 1 day 5 hours reports days. Days,
                // Hours and Minutes are components, not totals, and negative spans fail every test
                // and fall through to the seconds text.
                return String.Format(Resources.Format_TimeSpan_Ago_Days_F1, inTimeSpan);
            }

            // at least one hours
            if (inTimeSpan.Hours > 0) {
                // The whole TimeSpan is passed as argument 0; the resource format string chooses
                // which part is shown.
                return String.Format(Resources.Format_TimeSpan_Ago_Hours_F1, inTimeSpan);
            }

            // at least one minutes
            if (inTimeSpan.Minutes > 0) {
                return String.Format(Resources.Format_TimeSpan_Ago_Minutes_F1, inTimeSpan);
            }

            // secondes
            return String.Format(Resources.Format_TimeSpan_Ago_Seconds_F1, inTimeSpan);
        }
    }
}
