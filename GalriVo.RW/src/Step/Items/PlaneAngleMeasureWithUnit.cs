
/*
 * Turns a plane angle measure into a number scaled by its SI unit, and returns the unit's name and
 * prefix through out parameters. Only a prefixed radian is scaled, by the SiPrefixFactor factor.
 * Unprefixed radians and other SI names keep the raw value, and non-SI units also leave both
 * outputs null.
 */
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Величина угла с единицами его измерения.
    /// </summary>
    public sealed class PlaneAngleMeasureWithUnit : MeasureWithUnit
    {
        public override double GetMeasureValue(out SiUnitName? outSiUnitName, out SiPrefix? outSiPrefix)
        {
            outSiUnitName = null;
            outSiPrefix = null;

            double res = this.ValueComponent.GetMeasureValue();

            if (UnitComponent is NamedUnit namedUnit && namedUnit.Context is SiUnit siUnit)
            {
                outSiUnitName = siUnit.Name;
                outSiPrefix = siUnit.Prefix;

                switch (siUnit.Name)
                {
                    case SiUnitName.Radian:
                        if (siUnit.Prefix.HasValue)
                            res *= SiPrefixFactor.GetFactor(siUnit.Prefix.Value);
                        break;
                }
            }

            return res;
        }
    }
}
