/*
 * Binds the MASS_MEASURE_WITH_UNIT keyword to the measure-with-unit mapping. The value and unit
 * components are handled by the base class, and subclasses only supply the accessors for them.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class MassMeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit> : MeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit>
        where TItem : class, new()
        where TMeasureValue : class
        where TUnit : class
    {
        private static readonly string[] syntaxes = new[] { "MASS_MEASURE_WITH_UNIT" };

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
