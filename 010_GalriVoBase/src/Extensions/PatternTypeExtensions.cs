using System;
using GalriVo.Base.Regex;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Checks a string against one of the <see cref="PatternType"/> patterns (whole string).
    /// </summary>
    public static class PatternTypeExtensions
    {
        private const System.Text.RegularExpressions.RegexOptions Options =
            System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.IgnoreCase;

        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Gets the regular expression of a pattern type.
        /// </summary>
        public static string GetPattern(this PatternType inPatternType)
        {
            switch (inPatternType)
            {
                case PatternType.EmailAddress:
                    return @"^[A-Z0-9._%+\-']+@[A-Z0-9.\-]+\.[A-Z]{2,}$";
                case PatternType.IpAddress:
                    return @"^\d{1,3}(\.\d{1,3}){3}$";
                case PatternType.IpAddressAccurate:
                    return @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$";
                case PatternType.MacAddress:
                    return @"^([0-9A-F]{2}[:\-]){5}[0-9A-F]{2}$";
                case PatternType.DomainName:
                    return @"^([A-Z0-9]([A-Z0-9\-]{0,61}[A-Z0-9])?\.)+[A-Z]{2,}$";
                case PatternType.Url:
                    return @"^[A-Z][A-Z0-9+.\-]*://[^\s/?#]+[^\s]*$";
                case PatternType.Filename:
                    return @"^[^\\/:*?""<>|\x00-\x1F]+$";
                case PatternType.CopyrightPrefix:
                    return @"^(©|\(c\)|copyright)";
                default:
                    throw new ArgumentOutOfRangeException(nameof(inPatternType), inPatternType, null);
            }
        }

        /// <summary>
        /// Whether the string matches the pattern; null never matches.
        /// </summary>
        public static bool IsValid(this string inValue, PatternType inPatternType)
        {
            if (inValue == null)
            {
                return false;
            }
            return System.Text.RegularExpressions.Regex.IsMatch(inValue, inPatternType.GetPattern(), Options, Timeout);
        }
    }
}
