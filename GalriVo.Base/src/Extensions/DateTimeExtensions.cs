using System;
using System.Globalization;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Used to manage date and time object
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The format for a date
        /// </summary>
        public const string DateFormat = "dd/MM/yyyy";

        /// <summary>
        /// The format for a time
        /// </summary>
        public const string TimeFormat = @"hh\:mm";

        /// <summary>
        /// Format a date
        /// </summary>
        /// <param name="inDateTime">The date time</param>
        /// <returns>The formatted date</returns>
        public static string FormatDate(this DateTime inDateTime)
        {
            // The invariant culture keeps "/" as a literal slash, so the output is the same
            // whatever the user's culture.
            return inDateTime.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Format a time
        /// </summary>
        /// <param name="inTimeSpan">The timespan</param>
        /// <returns>The formatted time</returns>
        public static string FormatTime(this TimeSpan inTimeSpan)
        {
            // hh is the hours component, 0 to 23. Days, seconds and the sign are dropped, so
            // 1.02:30:15 gives "02:30".
            return inTimeSpan.ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parse a text to a date
        /// </summary>
        /// <param name="inText">The text to parse</param>
        /// <returns>The DateTime value</returns>
        public static DateTime ParseDate(this string inText)
        {
            // Throws FormatException when the text is not exactly in dd/MM/yyyy form.
            return DateTime.ParseExact(inText, DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parse a text to a time
        /// </summary>
        /// <param name="inText">The text to parse</param>
        /// <returns>The TimeSpan value</returns>
        public static TimeSpan ParseTime(this string inText)
        {
            // Throws FormatException unless the text matches hh:mm exactly, with hours 0 to 23.
            return TimeSpan.ParseExact(inText, TimeFormat, CultureInfo.InvariantCulture);
        }
    }
}
