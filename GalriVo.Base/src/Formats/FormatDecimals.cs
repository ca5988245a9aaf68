/*
 * Formats doubles with a fixed number of decimals using the N format, and parses decimal text
 * written with either a comma or a dot.
 */
using System.Globalization;

namespace GalriVo.Base.Formats
{
    public static class FormatDecimals
    {
        public static string FormatDecimal(this double inDecimal)
        {
            // Defaults to two decimals in the current culture.
            return inDecimal.FormatDecimal(CultureInfo.CurrentCulture, 2);
        }

        public static string FormatDecimal(this double inDecimal, int inPrecision)
        {
            return inDecimal.FormatDecimal(CultureInfo.CurrentCulture, inPrecision);
        }

        public static string FormatDecimal(this double inDecimal, CultureInfo inCulture, int inPrecision)
        {
            return inDecimal.ToString(string.Format("N{0}", inPrecision), inCulture);
        }

        public static bool TryParseDecimal(this string inString, out float outDecimal)
        {
            // Zero is returned on failure; a parsed value is narrowed to float.
            outDecimal = 0f;
            double value;
            if (TryParseDecimal(inString, out value))
            {
                outDecimal = (float)value;
                return true;
            }

            return false;
        }

        public static bool TryParseDecimal(this string inString, out double outDecimal)
        {
            // Commas become dots and spaces are removed before an invariant parse, so "1 234,5"
            // reads as 1234.5.
            string sanitized = inString.Replace(',', '.');
            sanitized = sanitized.Replace(" ", string.Empty);

            return double.TryParse(sanitized, NumberStyles.Float, CultureInfo.InvariantCulture, out outDecimal);
        }
    }
}
