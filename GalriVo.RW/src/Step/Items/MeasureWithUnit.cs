/*
 * Pairs a measure value with a unit; GetMeasureValue returns the raw number and reports unit
 * details through out parameters.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class MeasureWithUnit :
        CharacterizedProductCompositionValue,
        SizeSelect
    {
        public MeasureValue ValueComponent { get; set; }
        public Unit UnitComponent { get; set; }

        public MeasureWithUnit() : base()
        {
            ValueComponent = null;
            UnitComponent = null;
        }

        public virtual double GetMeasureValue(out SiUnitName? outSiUnitName, out SiPrefix? outSiPrefix)
        {
            // Both outputs are always null in this version; overrides can supply a unit name and
            // prefix. A null ValueComponent raises NullReferenceException.
            outSiUnitName = null; outSiPrefix = null;
            return ValueComponent.GetMeasureValue();
        }
    }
}
