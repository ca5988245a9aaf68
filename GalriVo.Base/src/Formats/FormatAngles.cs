/*
 * Converts angles and angular speeds between stored values and display text. The short overloads
 * read the user's angle unit and precision from the application's units options and use the
 * current culture, then delegate to the full overloads. Those convert to degrees only when that
 * unit is chosen, round, and append the unit suffix. The parse methods work in reverse: they
 * normalise the text, strip a unit suffix, parse with the invariant culture and convert degree
 * input back, so the result matches what the format methods take.
 */
using System;
using System.Globalization;
using GalriVo.Base.Context;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using Angle = GalriVo.Base.Parameters.Units.Angle;

namespace GalriVo.Base.Formats
{
    public static class FormatAngles
    {
        #region Angle

        /// <summary>
        /// The float is widened to double and passed to the double overload with the options' unit
        /// and precision.
        /// </summary>
        public static string FormatAngle(this float inAngle)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            return FormatAngle(inAngle, CultureInfo.CurrentCulture, units.Angle, units.AnglePrecision);
        }

        public static string FormatAngle(this double inAngle)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            return FormatAngle(inAngle, CultureInfo.CurrentCulture, units.Angle, units.AnglePrecision);
        }

        /// <summary>
        /// Keeps the unit from the options but overrides the number of decimals.
        /// </summary>
        public static string FormatAngle(this double inAngle, int inPrecision)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            return FormatAngle(inAngle, CultureInfo.CurrentCulture, units.Angle, inPrecision);
        }

        public static string FormatAngle(this double inAngle, CultureInfo inCulture, Angle inUnit, int inPrecision)
        {
            // Infinite input yields an empty string instead of a number.
            if (double.IsInfinity(inAngle)) return string.Empty;
            double value;
            if (inUnit == Angle.Degree)
            {
                value = inAngle.RadiansToDegrees();
            }
            else
            {
                value = inAngle;
            }
            // Rounding uses the same precision as the N format. N also inserts group separators,
            // so 1234.5 at precision 1 gives "1,234.5" in an en-US culture, followed by the
            // suffix.
            value = Math.Round(value, inPrecision);
            return string.Format(inCulture, @"{0}{1}", value.ToString(string.Format("N{0}", inPrecision), inCulture), inUnit.GetSuffix());
        }

        public static bool TryParseAngle(this string inString, out float outAngle)
        {
            // Zero is returned on failure; on success the double result is narrowed to float.
            outAngle = 0f;
            double value;
            if (inString.TryParseAngle(out value))
            {
                outAngle = (float)value;
                return true;
            }

            return false;
        }

        public static bool TryParseAngle(this string inString, out double outAngle)
        {
            // Commas become dots and spaces are dropped, so "1,5" and "1.5" both parse as 1.5
            // under the invariant culture.
            string sanitized = inString.Replace(',', '.');
            sanitized = sanitized.Replace(" ", string.Empty);
            Angle unit;
            // Its return value is ignored; only the unit it reports and the text left after the
            // suffix is removed are used.
            sanitized.TryParseUnit(out unit, out sanitized);
            var parsed = double.TryParse(sanitized, NumberStyles.Float,
                                               CultureInfo.InvariantCulture, out outAngle);
            // Degree input goes through DegreesToRadians, the counterpart of the RadiansToDegrees
            // call in FormatAngle.
            if(unit == Angle.Degree)
            {
                outAngle = Maths.Angle.DegreesToRadians(outAngle);
            }
            // The result reflects only the numeric parse, not whether a unit was found.
            return parsed;
        }

        #endregion

        #region AngularSpeed

        public static string FormatAngularSpeed(this double inAngularSpeed)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            return FormatAngularSpeed(inAngularSpeed, CultureInfo.CurrentCulture, units.Angle, units.AnglePrecision);
        }

        public static string FormatAngularSpeed(this double inAngularSpeed, int inPrecision)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            return FormatAngularSpeed(inAngularSpeed, CultureInfo.CurrentCulture, units.Angle, inPrecision);
        }

        public static string FormatAngularSpeed(this double inAngularSpeed, CultureInfo inCulture, Angle inUnit, int inPrecision)
        {
            if (double.IsInfinity(inAngularSpeed)) return string.Empty;
            double value;
            if (inUnit == Angle.Degree)
            {
                value = inAngularSpeed.RadiansToDegrees();
            }
            else
            {
                value = inAngularSpeed;
            }
            value = Math.Round(value, inPrecision);
            // Same steps as FormatAngle, except that "/s" is appended after the angle unit suffix.
            return string.Format(inCulture, @"{0}{1}", value.ToString(string.Format("N{0}", inPrecision), inCulture), inUnit.GetSuffix() + "/s");
        }

        public static bool TryParseAngularSpeed(this string inString, out double outAngularSpeed)
        {
            string sanitized = inString.Replace(',', '.');
            sanitized = sanitized.Replace(" ", string.Empty);
            Angle unit;
            // Uses the angular-speed suffix lookup instead of the angle one; the remaining steps
            // mirror TryParseAngle.
            sanitized.TryParseAngularSpeedUnit(out unit, out sanitized);
            bool parsed = double.TryParse(sanitized, NumberStyles.Float,
                                               CultureInfo.InvariantCulture, out outAngularSpeed);
            if (unit == Angle.Degree)
            {
                outAngularSpeed = Maths.Angle.DegreesToRadians(outAngularSpeed);
            }
            return parsed;
        }
        #endregion
    }

}
