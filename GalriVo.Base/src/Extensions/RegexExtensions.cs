using System;
using GalriVo.Base.Regex;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Checks text against the regular expression of a <see cref="PatternType"/>.
    /// </summary>
    public static class RegexExtensions
    {
        /// <summary>
        /// Returns the regular expression that a whole text of the given kind matches.
        /// </summary>
        public static string GetPattern(this PatternType inPatternType)
        {
            switch (inPatternType)
            {
                case PatternType.EmailAddress:
                    return @"^[^@\s<>()\[\],;:""]+@[^@\s<>()\[\],;:""]+\.[^@\s<>()\[\],;:""]+$";
                case PatternType.IpAddress:
                    return @"^\d{1,3}(\.\d{1,3}){3}$";
                case PatternType.IpAddressAccurate:
                    return @"^((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])\.){3}(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])$";
                case PatternType.MacAddress:
                    return @"^[0-9A-Fa-f]{2}([-:])[0-9A-Fa-f]{2}(\1[0-9A-Fa-f]{2}){4}$";
                case PatternType.DomainName:
                    return @"^([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)+[A-Za-z]{2,}$";
                case PatternType.Url:
                    return @"^(https?|ftp)://[^\s/$.?#][^\s]*$";
                case PatternType.Filename:
                    return @"^[^\\/:*?""<>|\x00-\x1F]+$";
                case PatternType.CopyrightPrefix:
                    return @"^\s*(©|\([cC]\)|[Cc]opyright)";
                default:
                    throw new ArgumentOutOfRangeException(nameof(inPatternType), inPatternType, null);
            }
        }

        /// <summary>
        /// Tells whether the text matches the pattern of the given kind; null never matches.
        /// </summary>
        public static bool IsValid(this string inText, PatternType inPatternType)
        {
            if (inText == null)
                return false;
            return System.Text.RegularExpressions.Regex.IsMatch(inText, inPatternType.GetPattern());
        }
    }
}
