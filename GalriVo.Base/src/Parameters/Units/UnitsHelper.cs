using System.Runtime.CompilerServices;
using GalriVo.Base.Context;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Core.Types;

namespace GalriVo.Base.Parameters.Units
{
    public static class UnitsHelper
    {
        /// <summary>
        /// Maps each SI prefix to its power-of-ten factor, so Kilo gives 1000.0 and Milli gives
        /// 0.001. FromUnit multiplies by this factor and ToUnit divides by it, so FromDouble must
        /// stay its exact inverse.
        /// </summary>
        public static double ToDouble(this Multiple inMultiple)
        {
            switch (inMultiple)
            {
                case Multiple.Exa:
                    return 1E18;
                case Multiple.Peta:
                    return 1E15;
                case Multiple.Tera:
                    return 1E12;
                case Multiple.Giga:
                    return 1E9;
                case Multiple.Mega:
                    return 1000000.0;
                case Multiple.Kilo:
                    return 1000.0;
                case Multiple.Hecto:
                    return 100.0;
                case Multiple.Deca:
                    return 10.0;
                case Multiple.Unit:
                    return 1.0;
                case Multiple.Deci:
                    return 0.1;
                case Multiple.Centi:
                    return 0.01;
                case Multiple.Milli:
                    return 0.001;
                case Multiple.Micro:
                    return 1E-06;
                case Multiple.Nano:
                    return 1E-09;
                case Multiple.Pico:
                    return 1E-12;
                case Multiple.Femto:
                    return 1E-15;
                case Multiple.Atto:
                    return 1E-18;
                // Any member not listed here yields 0.0. FromUnit then returns 0, and ToUnit
                // divides by zero, giving infinity or NaN.
                default:
                    return 0.0;
            }
        }

        public static Multiple FromDouble(this double inValue)
        {
            if (inValue == 1E18)
                return Multiple.Exa;
            if (inValue == 1E15)
                return Multiple.Peta;
            if (inValue == 1E12)
                return Multiple.Tera;
            if (inValue == 1E9)
                return Multiple.Giga;
            if (inValue == 1000000.0)
                return Multiple.Mega;
            if (inValue == 1000.0)
                return Multiple.Kilo;
            if (inValue == 100.0)
                return Multiple.Hecto;
            if (inValue == 10.0)
                return Multiple.Deca;
            if (inValue == 1.0)
                return Multiple.Unit;
            if (inValue == 0.1)
                return Multiple.Deci;
            if (inValue == 0.01)
                return Multiple.Centi;
            if (inValue == 0.001)
                return Multiple.Milli;
            if (inValue == 1E-06)
                return Multiple.Micro;
            if (inValue == 1E-09)
                return Multiple.Nano;
            if (inValue == 1E-12)
                return Multiple.Pico;
            if (inValue == 1E-15)
                return Multiple.Femto;
            if (inValue == 1E-18)
                return Multiple.Atto;
            // Reached when no factor matches; callers get a plain System.Exception rather than a
            // default Multiple.
            throw new System.Exception();
        }

        /// <summary>
        /// Unit and any unlisted member give the empty string. Deca is the only two-character
        /// prefix, and Micro uses the µ sign.
        /// </summary>
        public static string GetPrefix(this Multiple inMultiple)
        {
            switch (inMultiple)
            {
                case Multiple.Exa:
                    return "E";
                case Multiple.Peta:
                    return "P";
                case Multiple.Tera:
                    return "T";
                case Multiple.Giga:
                    return "G";
                case Multiple.Mega:
                    return "M";
                case Multiple.Kilo:
                    return "k";
                case Multiple.Hecto:
                    return "h";
                case Multiple.Deca:
                    return "da";
                case Multiple.Unit:
                    return "";
                case Multiple.Deci:
                    return "d";
                case Multiple.Centi:
                    return "c";
                case Multiple.Milli:
                    return "m";
                case Multiple.Micro:
                    return "µ";
                case Multiple.Nano:
                    return "n";
                case Multiple.Pico:
                    return "p";
                case Multiple.Femto:
                    return "f";
                case Multiple.Atto:
                    return "a";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Display text for a Length; unlisted members give the empty string rather than throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetSuffix(this Length inLength)
        {
            switch (inLength)
            {
                case Length.Millimeter:
                    return "mm";
                case Length.Meter:
                    return "m";
                case Length.Inch:
                    return "in";
                case Length.Foot:
                    return "ft";
                case Length.Centimeter:
                    return "cm";
                case Length.Micrometer:
                    return "µm";
                default:
                    return "";
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetSuffix(this Area inArea)
        {
            switch (inArea)
            {
                case Area.SquareMillimeter:
                    return "mm²";
                case Area.SquareMeter:
                    return "m²";
                case Area.SquareInch:
                    return "in²";
                case Area.SquareFoot:
                    return "ft²";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Only CubicMeter and Liter have text; any other Volume member gives the empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetSuffix(this Volume inVolume)
        {
            switch (inVolume)
            {
                case Volume.CubicMeter:
                    return "m³";
                case Volume.Liter:
                    return "l";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Squares a length unit into the matching area unit, for the four units that have one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Area FromLengthToArea(this Length inLength)
        {
            switch (inLength)
            {
                case Length.Millimeter:
                    return Area.SquareMillimeter;
                case Length.Meter:
                    return Area.SquareMeter;
                case Length.Inch:
                    return Area.SquareInch;
                case Length.Foot:
                    return Area.SquareFoot;
                // Centimeter, Micrometer and any other member fall back to SquareMeter rather than
                // failing.
                default:
                    return Area.SquareMeter;
            }
        }

        /// <summary>
        /// Splits trailing unit text from a length entry. On a match it returns true with the unit
        /// and the remaining text. Otherwise it returns false, the input unchanged and the
        /// application's default Length. For example, "12.5mm" gives Millimeter and "12.5", and "3
        /// ft" gives Foot and "3 " with the space kept. A null input throws from EndsWith.
        /// </summary>
        public static bool TryParseUnit(this string inString, out Length outLength, out string outString)
        {
            string suffix = "";
            bool found = false;
            // "mm" must be tested before "m": any text ending in "mm" also ends in "m" and would
            // otherwise be read as meters.
            if (inString.EndsWith("mm", System.StringComparison.Ordinal))
            {
                outLength = Length.Millimeter;
                suffix = "mm";
                found = true;
            }
            else if (inString.EndsWith("m", System.StringComparison.Ordinal))
            {
                outLength = Length.Meter;
                suffix = "m";
                found = true;
            }
            else if (inString.EndsWith("in", System.StringComparison.Ordinal))
            {
                outLength = Length.Inch;
                suffix = "in";
                found = true;
            }
            else if (inString.EndsWith("ft", System.StringComparison.Ordinal))
            {
                outLength = Length.Foot;
                suffix = "ft";
                found = true;
            }
            else
            {
                // With no suffix, the unit comes from the ApplicationUnitsOptions held by
                // ApplicationContext.Current, so that context must be set up before this method is
                // called on unsuffixed text.
                outLength = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>().Length;
            }

            // Replace removes the suffix text wherever it occurs in the string, not only at its
            // end.
            outString = found ? inString.Replace(suffix, "") : inString;

            return found;
        }

        /// <summary>
        /// Try parse linear speed unit
        /// </summary>
        public static bool TryParseLinearSpeedUnit(this string inString, out Length outLength, out string outString)
        {
            string suffix = "";
            bool found = false;
            // Same scheme as TryParseUnit for lengths, but with per-second suffixes. "mm/s" is
            // tested before "m/s" for the same overlap, so "4mm/s" gives Millimeter and "4". The
            // unit returned is only the length part.
            if (inString.EndsWith("mm/s", System.StringComparison.Ordinal))
            {
                outLength = Length.Millimeter;
                suffix = "mm/s";
                found = true;
            }
            else if (inString.EndsWith("m/s", System.StringComparison.Ordinal))
            {
                outLength = Length.Meter;
                suffix = "m/s";
                found = true;
            }
            else if (inString.EndsWith("in/s", System.StringComparison.Ordinal))
            {
                outLength = Length.Inch;
                suffix = "in/s";
                found = true;
            }
            else if (inString.EndsWith("ft/s", System.StringComparison.Ordinal))
            {
                outLength = Length.Foot;
                suffix = "ft/s";
                found = true;
            }
            else
            {
                outLength = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>().Length;
            }

            outString = found ? inString.Replace(suffix, "") : inString;

            return found;
        }

        /// <summary>
        /// Volume variant: "m³" gives CubicMeter and "l" gives Liter, so "2l" gives Liter and "2".
        /// Without either suffix it returns false and the default Volume from the application
        /// options.
        /// </summary>
        public static bool TryParseUnit(this string inString, out Volume outVolume, out string outString)
        {
            string suffix = "";
            bool found = false;
            if (inString.EndsWith("m³", System.StringComparison.Ordinal))
            {
                outVolume = Volume.CubicMeter;
                suffix = "m³";
                found = true;
            }
            else if (inString.EndsWith("l", System.StringComparison.Ordinal))
            {
                outVolume = Volume.Liter;
                suffix = "l";
                found = true;
            }
            else
            {
                outVolume = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>().Volume;
            }

            outString = found ? inString.Replace(suffix, "") : inString;

            return found;
        }

        /// <summary>
        /// Shortcut for FromUnit with Multiple.Unit, that is, a factor of 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double FromUnit(this Length inLength, double inValue)
        {
            return inLength.FromUnit(Multiple.Unit, inValue);
        }

        /// <summary>
        /// Converts a value in the given prefixed length unit to meters. The value is first turned
        /// into meters for the unit, then multiplied by the prefix factor. Example: Millimeter,
        /// Kilo, 5 gives 1000 × 5 × 0.001 = 5. Meter passes the value through, and ToUnit with the
        /// same arguments is the inverse.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double FromUnit(this Length inLength, Multiple inMultiple, double inValue)
        {
            switch (inLength)
            {
                case Length.Millimeter:
                    return inMultiple.ToDouble() * inValue * 0.001;

                case Length.Meter:
                    return inMultiple.ToDouble() * inValue;
                

                case Length.Inch:
                    // Inch and foot go through the Lengths helpers before the prefix factor is
                    // applied.
                    return inMultiple.ToDouble() * Lengths.InchToMeter(inValue);

                case Length.Foot:
                    return inMultiple.ToDouble() * Lengths.FootToMeter(inValue);

                case Length.Centimeter:
                    return inMultiple.ToDouble() * inValue * 0.01;

                case Length.Micrometer:
                    return inMultiple.ToDouble() * inValue * 0.000001;

                // Unlike GetSuffix, the conversions throw ArgumentOutOfRangeException for an
                // unlisted member instead of returning a default.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(inLength), inLength, null);
            }
        }

        /// <summary>
        /// Converts an angle in the given prefixed unit to radians. Radian only applies the prefix
        /// factor, while Degree converts through Maths.Angle.DegreesToRadians first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double FromUnit(this Angle inAngle, Multiple inMultiple, double inValue)
        {
            switch (inAngle)
            {
                case Angle.Degree:
                    return inMultiple.ToDouble() * Maths.Angle.DegreesToRadians(inValue);

                case Angle.Radian:
                    return inMultiple.ToDouble() * inValue;

                default:
                    throw new System.ArgumentOutOfRangeException(nameof(inAngle), inAngle, null);
            }
        }

        /// <summary>
        /// Shortcut for ToUnit with Multiple.Unit.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ToUnit(this Length inLength, double inValue)
        {
            return inLength.ToUnit(Multiple.Unit, inValue);
        }

        /// <summary>
        /// Inverse of FromUnit: turns a value in meters into the given unit, then divides by the
        /// prefix factor. Example: Millimeter, Unit, 0.25 gives 0.25 × 1000 / 1 = 250, and Meter,
        /// Kilo, 1500 gives 1.5.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ToUnit(this Length inLength, Multiple inMultiple, double inValue)
        {
            switch (inLength)
            {
                case Length.Millimeter:
                    return inValue * 1000.0 / inMultiple.ToDouble();

                case Length.Meter:
                    return inValue / inMultiple.ToDouble();
                

                case Length.Inch:
                    return Lengths.MeterToInch(inValue) / inMultiple.ToDouble();

                case Length.Foot:
                    return Lengths.MeterToFoot(inValue) / inMultiple.ToDouble();

                case Length.Centimeter:
                    return inValue * 100.0 / inMultiple.ToDouble();

                case Length.Micrometer:
                    return inValue * 1000000.0 / inMultiple.ToDouble();

                default:
                    throw new System.ArgumentOutOfRangeException(nameof(inLength), inLength, null);
            }
        }

        /// <summary>
        /// Inverse of the Angle FromUnit: takes radians, converts to the chosen unit, then divides
        /// by the prefix factor.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ToUnit(this Angle inAngle, Multiple inMultiple, double inValue)
        {
            switch (inAngle)
            {
                case Angle.Degree:
                    return Maths.Angle.RadiansToDegrees(inValue) / inMultiple.ToDouble();

                case Angle.Radian:
                    return inValue / inMultiple.ToDouble();

                default:
                    throw new System.ArgumentOutOfRangeException(nameof(inAngle), inAngle, null);
            }
        }

        /// <summary>
        /// Degree shows as the ° sign with no space; unlisted members give the empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetSuffix(this Angle inAngle)
        {
            switch (inAngle)
            {
                case Angle.Degree:
                    return "°";
                case Angle.Radian:
                    return "rad";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Angle variant of the suffix split: "90°" gives Degree and "90", and "1.5rad" gives
        /// Radian and "1.5". Other text returns false with the default Angle from the application
        /// options.
        /// </summary>
        public static bool TryParseUnit(this string inString, out Angle outAngle, out string outString)
        {
            string suffix = "";
            bool found = false;
            if (inString.EndsWith("°", System.StringComparison.Ordinal))
            {
                outAngle = Angle.Degree;
                suffix = "°";
                found = true;
            }
            else if (inString.EndsWith("rad", System.StringComparison.Ordinal))
            {
                outAngle = Angle.Radian;
                suffix = "rad";
                found = true;
            }
            else
            {
                outAngle = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>().Angle;
            }

            outString = found ? inString.Replace(suffix, "") : inString;

            return found;
        }

        /// <summary>
        /// Try parse angular speed unit
        /// </summary>
        public static bool TryParseAngularSpeedUnit(this string inString, out Angle outAngle, out string outString)
        {
            string suffix = "";
            bool found = false;
            // Per-second angle suffixes. Text such as "2rad/s" ends in "s", so the plain angle
            // TryParseUnit would not match it.
            if (inString.EndsWith("°/s", System.StringComparison.Ordinal))
            {
                outAngle = Angle.Degree;
                suffix = "°/s";
                found = true;
            }
            else if (inString.EndsWith("rad/s", System.StringComparison.Ordinal))
            {
                outAngle = Angle.Radian;
                suffix = "rad/s";
                found = true;
            }
            else
            {
                outAngle = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>().Angle;
            }

            outString = found ? inString.Replace(suffix, "") : inString;

            return found;
        }

        /// <summary>
        /// Each of these properties calls Enum.GetValues on every access, so each read returns a
        /// new array of that enum's members.
        /// </summary>
        public static System.Array TimeEnum => System.Enum.GetValues(typeof(Time));

        public static System.Array LengthEnum => System.Enum.GetValues(typeof(Length));

        public static System.Array MassEnum => System.Enum.GetValues(typeof(Mass));

        public static System.Array TemperatureEnum => System.Enum.GetValues(typeof(Temperature));

        public static System.Array HygrometryEnum => System.Enum.GetValues(typeof(Hygrometry));

        public static System.Array AngleEnum => System.Enum.GetValues(typeof(Angle));
    }
}
