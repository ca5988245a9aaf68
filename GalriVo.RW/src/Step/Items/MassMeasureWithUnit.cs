/*
 * Turns a mass measure into a double while reporting the SI unit name and prefix it found. The raw
 * number comes from ValueComponent, which must be set because it is read unconditionally; the unit
 * is inspected only when UnitComponent is a NamedUnit whose Context is an SiUnit.
 */
namespace GalriVo.RW.Step.Items
{
    public sealed class MassMeasureWithUnit : MeasureWithUnit
    {
        public MassMeasureWithUnit() : base()
        {

        }

        public override double GetMeasureValue(out SiUnitName? outSiUnitName, out SiPrefix? outSiPrefix)
        {
            // Both outputs stay null when no SiUnit is found, so callers can tell a unitless
            // result apart.
            outSiUnitName = null;
            outSiPrefix = null;
            double measureValue = ValueComponent.GetMeasureValue();
            NamedUnit namedUnit = UnitComponent as NamedUnit;
            if (namedUnit != null)
            {
                SiUnit siUnit = namedUnit.Context as SiUnit;
                if (siUnit != null)
                {
                    outSiUnitName = siUnit.Name;
                    outSiPrefix = siUnit.Prefix;
                }
                // The prefix scales the value only for grams; other SI units still report name and
                // prefix but keep the raw number. If GetFactor returned 1000 for the prefix, 2.5
                // would become 2500.
                if (siUnit != null && siUnit.Name == SiUnitName.Gram)
                {
                    if (siUnit.Prefix != null)
                    {
                        measureValue *= SiPrefixFactor.GetFactor(siUnit.Prefix.Value);
                    }
                }
                if (namedUnit.Dimensions != null)
                {
                    MassUnit massUnit = namedUnit.Dimension as MassUnit;
                    if (massUnit != null)
                    {
                        measureValue *= namedUnit.Dimensions.MassExponent;
                    }
                }
            }

            return measureValue;

        }
    }
}
