/*
 * Turns a time measure into a double while reporting the SI unit name and prefix it found. The raw
 * number comes from ValueComponent, which must be set because it is read unconditionally; the unit
 * is inspected only when UnitComponent is a NamedUnit whose Context is an SiUnit.
 */
namespace GalriVo.RW.Step.Items
{
    public sealed class TimeMeasureWithUnit : MeasureWithUnit
    {
        public TimeMeasureWithUnit() : base()
        {

        }

        public override double GetMeasureValue(out SiUnitName? outSiUnitName, out SiPrefix? outSiPrefix)
        {
            // Both outputs stay null when no SiUnit is found.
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
                // The prefix scales the value only for seconds; other SI units still report name
                // and prefix but keep the raw number. If GetFactor returned 0.001 for the prefix,
                // 250 would become 0.25.
                if (siUnit != null && siUnit.Name == SiUnitName.Second)
                {
                    if (siUnit.Prefix != null)
                    {
                        measureValue *= SiPrefixFactor.GetFactor(siUnit.Prefix.Value);
                    }
                }
                if (namedUnit.Dimensions != null)
                {
                    TimeUnit timeUnit = namedUnit.Dimension as TimeUnit;
                    if (timeUnit != null)
                    {
                        measureValue *= namedUnit.Dimensions.TimeExponent;
                    }
                }
            }

            return measureValue;
        }
    }
}
