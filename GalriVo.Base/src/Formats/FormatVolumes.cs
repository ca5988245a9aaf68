/*
 * Turns a stored volume into text in the user's volume unit and reads such text back, with cubic
 * meters and litres as the handled units. FormatVolume converts and rounds through ToUserUnit,
 * then formats with the same precision and appends the unit suffix. TryParseVolume strips the
 * suffix, parses the number with the invariant culture and converts litres to cubic meters.
 */
using System;
using System.Globalization;
using GalriVo.Base.Context;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Formats
{
    public static class FormatVolumes
    {
        public static string FormatVolume(this double inVolume, int inPrecision)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            // The unit comes from the application units options, but the caller must always supply
            // the precision.
            return inVolume.FormatVolume(CultureInfo.CurrentCulture, units.Volume, inPrecision);
        }

        public static string FormatVolume(this double inVolume, CultureInfo inCulture, Volume inUnit, int inPrecision)
        {
            if (double.IsInfinity(inVolume)) return string.Empty;

            // Stored volumes are in cubic meters; unknown units are shown without conversion.
            var value = inVolume.ToUserUnit(inUnit, inPrecision);
            return string.Format(inCulture, @"{0}{1}", value.ToString(string.Format("N{0}", inPrecision), inCulture), inUnit.GetSuffix());
        }

        public static double ToUserUnit(this double inVolume, Volume inUnit, int inPrecision)
        {
            double value;
            switch (inUnit)
            {
                case Volume.CubicMeter:
                    value = inVolume;
                    break;
                case Volume.Liter:
                    value = Volumes.CubicMeterToLiter(inVolume);
                    break;
                default:
                    value = inVolume;
                    break;
            }
            // Math.Round rounds halves to even, so a litre value of 2.5 at precision 0 becomes 2,
            // not 3.
            return Math.Round(value, inPrecision);
        }

        public static bool TryParseVolume(this string inString, out double outVolume)
        {
            string sanitized = inString.Replace(',', '.');
            sanitized = sanitized.Replace(" ", string.Empty);
            Volume unit;
            // Without a litre suffix the number is taken as cubic meters.
            sanitized.TryParseUnit(out unit, out sanitized);
            // The result reports only whether the number parsed; on failure outVolume is 0 and the
            // litre check still runs.
            var parsed = double.TryParse(sanitized, NumberStyles.Float,
                                               CultureInfo.InvariantCulture, out outVolume);
            if (unit == Volume.Liter)
            {
                outVolume = outVolume.LiterToCubicMeter();
            }
            return parsed;
        }
    }
}
