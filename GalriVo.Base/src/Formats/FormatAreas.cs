/*
 * Formats areas for display in the user's unit. It takes the area unit that matches the configured
 * length unit, converts the value, rounds it and appends the unit suffix.
 */
using System;
using System.Globalization;
using GalriVo.Base.Context;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Formats
{
    public static class FormatAreas
    {
        public static string FormatArea(this double inArea, int inPrecision)
        {
            var units = ApplicationContext.Current.OptionsManager.Get<ApplicationUnitsOptions>();
            // The area unit is derived from the length unit option instead of being read
            // separately.
            return inArea.FormatArea(CultureInfo.CurrentCulture, units.Length.FromLengthToArea(), inPrecision);
        }

        public static string FormatArea(this double inArea, CultureInfo inCulture, Area inUnit, int inPrecision)
        {
            if (double.IsInfinity(inArea)) return string.Empty;
            var value = inArea.ToUserUnit(inUnit, inPrecision);

            return string.Format(inCulture, @"{0}{1}", value.ToString(string.Format("N{0}", inPrecision), inCulture), inUnit.GetSuffix());
        }

        public static double ToUserUnit(this double inArea, Area inUnit, int inPrecision)
        {
            double value;
            // Only square millimetre, square inch and square foot are converted; any other unit
            // keeps the value as stored.
            switch (inUnit)
            {
                case Area.SquareMillimeter:
                    value = inArea.SquareMeterToSquareMillimeter();
                    break;
                case Area.SquareInch:
                    value = inArea.SquareMeterToSquareInch();
                    break;
                case Area.SquareFoot:
                    value = inArea.SquareMeterToSquareFoot();
                    break;
                default:
                    value = inArea;
                    break;
            }

            // Rounding here keeps the number equal to what the N format will show at the same
            // precision.
            return Math.Round(value, inPrecision);
        }
    }
}
