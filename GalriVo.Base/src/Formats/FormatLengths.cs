using GalriVo.Base.Context;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;
using System;
using System.Globalization;

namespace GalriVo.Base.Formats
{
    /// <summary>
    /// Used to format a length parameter
    /// </summary>
    public static class FormatLengths
    {
        /// <summary>
        /// Format a length
        /// </summary>
        /// <param name="inLength">The length to format</param>
        /// <returns>The formatted length</returns>
        public static string FormatLength(this float inLength)
        {
            // Application Units options
            ApplicationUnitsOptions options = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();

            // Format length
            return FormatLength(inLength, CultureInfo.CurrentCulture, options.Length, options.LengthPrecision);
        }

        /// <summary>
        /// Format a length
        /// </summary>
        /// <param name="inLength">The length to format</param>
        /// <returns>The formatted length</returns>
        public static string FormatLength(this double inLength)
        {
            // Application Units options
            ApplicationUnitsOptions options = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();

            // Format length
            return FormatLength(inLength, CultureInfo.CurrentCulture, options.Length, options.LengthPrecision);
        }

        /// <summary>
        /// Format a length
        /// </summary>
        /// <param name="inLength">The length to format</param>
        /// <param name="inPrecision">The precision</param>
        /// <returns>The formatted length</returns>
        public static string FormatLength(this double inLength, int inPrecision)
        {
            // Application Units options
            ApplicationUnitsOptions options = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();

            // Format length
            return FormatLength(inLength, CultureInfo.CurrentCulture, options.Length, inPrecision);
        }

        /// <summary>
        /// Format a length
        /// </summary>
        /// <param name="inLength">The length to format</param>
        /// <param name="inCulture">The culture info</param>
        /// <param name="inUnit">The length unit</param>
        /// <param name="inPrecision">The precision</param>
        /// <returns>The formatted length</returns>
        public static string FormatLength(
            this double inLength,
            CultureInfo inCulture,
            Length inUnit,
            int inPrecision)
        {
            // is infinity
            if (Double.IsInfinity(inLength)) {
                // Infinite lengths give an empty string, not a number with a suffix. Otherwise the
                // value is converted and rounded first, then printed with "N" and the same
                // precision, so group separators follow inCulture. For example, 1234.5678 m in
                // meters with precision 2 gives "1,234.57" plus the unit suffix under an English
                // culture.
                return String.Empty;
            }

            // length in user unit
            double length = ToUserUnit(inLength, inUnit, inPrecision);

            // format length
            return String.Format(inCulture, "{0}{1}",
                length.ToString(String.Format("N{0}", inPrecision), inCulture),
                UnitsHelper.GetSuffix(inUnit));
        }

        /// <summary>
        /// Transforms a length value in meter, same value in the current user unit
        /// </summary>
        /// <param name="inLength">The length, in meter</param>
        /// <param name="inUnit">The length unit</param>
        /// <param name="inPrecision">The precision</param>
        /// <returns>The length, in the current user unit</returns>
        public static double ToUserUnit(this double inLength, Length inUnit, int inPrecision)
        {
            // inLength is in meters. inPrecision is the number of decimals kept and must be 0 to
            // 15, or Math.Round throws.
            double length;
            switch (inUnit) {

                // Millimeter
                case Length.Millimeter:
                    length = Lengths.MeterToMillimeter(inLength);
                    break;

                // Foot
                case Length.Foot:
                    length = Lengths.MeterToFoot(inLength);
                    break;

                // Inch
                case Length.Inch:
                    length = Lengths.MeterToInch(inLength);
                    break;

                // Meter
                default:
                    // Any unit other than millimeter, foot or inch is treated as meters and left
                    // unchanged.
                    length = inLength;
                    break;
            }
            // Math.Round rounds midpoints to even by default: 2.5 with precision 0 gives 2, and
            // 3.5 gives 4.
            return Math.Round(length, inPrecision);
        }

        /// <summary>
        /// Try parse a text as a length
        /// </summary>
        /// <param name="inString">The text to parse</param>
        /// <param name="outLength">The parsed length (if return value is true)</param>
        /// <returns>True if successful, False otherwise</returns>
        public static bool TryParseLength(this string inString, out float outLength)
        {
            // default value
            outLength = 0f;

            // try parse
            double length;
            // On failure outLength stays 0; only a successful parse is narrowed to float.
            if (TryParseLength(inString, out length)) {
                // The cast keeps about 7 significant digits, and doubles beyond the float range
                // become infinity.
                outLength = (float)length;
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Try parse a text as a length
        /// </summary>
        /// <param name="inString">The text to parse</param>
        /// <param name="outLength">The parsed length (if return value is true)</param>
        /// <returns>True if successful, False otherwise</returns>
        public static bool TryParseLength(this string inString, out double outLength)
        {
            // replace all commas by dots
            string text = inString.Replace(',', '.');

            // remove spaces
            text = text.Replace(" ", String.Empty);

            // parse text and extract the unit
            Length unit;
            // Commas were turned into dots and spaces removed above, so "1,5 mm" and "1.5mm" read
            // alike, and a null input has already thrown. text is overwritten with what remains
            // once the unit is taken off, and only that remainder is parsed as a number.
            UnitsHelper.TryParseUnit(text, out unit, out text);

            // parse the length, and convert it in meter ref
            bool status = Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out outLength);
            // The parsed number is converted from the unit found to meters; a unit with no case
            // here keeps the value as it is.
            switch (unit) {

                // Millimeter
                case Length.Millimeter:
                    outLength = Lengths.MillimeterToMeter(outLength);
                    break;

                // Foot
                case Length.Foot:
                    outLength = Lengths.FootToMeter(outLength);
                    break;

                // Inch
                case Length.Inch:
                    outLength = Lengths.InchToMeter(outLength);
                    break;
            }
            return status;
        }
    }
}
