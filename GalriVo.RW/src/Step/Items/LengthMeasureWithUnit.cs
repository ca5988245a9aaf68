
/*
 * Turns a length measure into a number scaled by its SI unit, and returns the unit's name and
 * prefix through out parameters. The raw value comes from ValueComponent. A prefixed metre
 * multiplies it by the SiPrefixFactor factor. When Dimensions is set and Dimension is a
 * LengthUnit, the result is then multiplied by Dimensions.LengthExponent.
 */
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// длина значения с одной из единиц.
    /// </summary>
    public sealed class LengthMeasureWithUnit : MeasureWithUnit
    {
        public override double GetMeasureValue(out SiUnitName? outSiUnitName, out SiPrefix? outSiPrefix)
        {
            outSiUnitName = null;
            outSiPrefix = null;

            double res = this.ValueComponent.GetMeasureValue();

            // Any unit that is not a NamedUnit with an SiUnit context keeps the raw value, and
            // both outputs stay null.
            if (UnitComponent is NamedUnit namedUnit && namedUnit.Context is SiUnit siUnit)
            {
                outSiUnitName = siUnit.Name;
                outSiPrefix = siUnit.Prefix;

                switch (siUnit.Name)
                {
                    case SiUnitName.Metre:
                        if (siUnit.Prefix.HasValue)
                            res *= SiPrefixFactor.GetFactor(siUnit.Prefix.Value);
                        break;
                }

                if (namedUnit.Dimensions != null)
                {
                    if (namedUnit.Dimension is LengthUnit)
                        res *= namedUnit.Dimensions.LengthExponent;
                }
            }
            return res;
        }
    }
}
