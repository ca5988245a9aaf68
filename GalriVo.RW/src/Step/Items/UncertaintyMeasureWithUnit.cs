/*
 * An uncertainty measure that adds a name and a description. Its value comes straight from the
 * value component, and it reports no SI unit name or prefix.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    class UncertaintyMeasureWithUnit : MeasureWithUnit
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public override double GetMeasureValue(out SiUnitName? outSiUnitName, out SiPrefix? outSiPrefix)
        {
            outSiUnitName = null;
            outSiPrefix = null;

            return ValueComponent.GetMeasureValue();
        }
    }
}
