/*
 * Turns a stored linear speed into text in the user's length unit followed by "/s", and reads such
 * text back into a stored value. The short FormatLinearSpeed overloads read the length unit and,
 * where it is not given, the precision from the application units options, then pass them to the
 * full overload. TryParseLinearSpeed strips the unit suffix, parses the remaining number with the
 * invariant culture and converts millimeters, feet and inches to meters.
 */
using System.Globalization;
using GalriVo.Base.Context;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Formats
{
    public static class FormatLinearSpeeds
    {
        public static string FormatLinearSpeed(this double inLinearSpeed)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            // The options are fetched on every call, so a change to the length unit applies to the
            // next formatted value.
            return inLinearSpeed.FormatLinearSpeed(CultureInfo.CurrentCulture, units.Length, units.LengthPrecision);
        }

        public static string FormatLinearSpeed(this double inLinearSpeed, int inPrecision)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            return inLinearSpeed.FormatLinearSpeed(CultureInfo.CurrentCulture, units.Length, inPrecision);
        }

        public static string FormatLinearSpeed(this double inLinearSpeed, CultureInfo inCulture, Length inUnit, int inPrecision)
        {
            // Infinity yields an empty string; NaN is not caught here and is still formatted.
            if (double.IsInfinity(inLinearSpeed)) return string.Empty;

            // Stored speeds are in meters per second and go through the same conversion as
            // lengths.
            var value = FormatLengths.ToUserUnit(inLinearSpeed, inUnit, inPrecision);
            return string.Format(inCulture, @"{0}{1}", value.ToString(string.Format("N{0}", inPrecision), inCulture), inUnit.GetSuffix() + "/s");
        }

        public static bool TryParseLinearSpeed(this string inString, out double outLinearSpeed)
        {
            // A comma becomes a decimal point whatever the culture, so "1,5mm" reads as 1.5 and
            // group separators are not accepted.
            string sanitized = inString.Replace(',', '.');
            sanitized = sanitized.Replace(" ", string.Empty);
            Length unit;
            sanitized.TryParseLinearSpeedUnit(out unit, out sanitized);
            var parsed = double.TryParse(sanitized, NumberStyles.Float,
                                               CultureInfo.InvariantCulture, out outLinearSpeed);
            // Any unit not listed, including meters, leaves the number unchanged, so stored values
            // are in meters per second.
            switch (unit)
            {
                case Length.Millimeter:
                    outLinearSpeed = Lengths.MillimeterToMeter(outLinearSpeed);
                    break;
                case Length.Foot:
                    outLinearSpeed = Lengths.FootToMeter(outLinearSpeed);
                    break;
                case Length.Inch:
                    outLinearSpeed = Lengths.InchToMeter(outLinearSpeed);
                    break;
            }
            return parsed;
        }
    }
}
