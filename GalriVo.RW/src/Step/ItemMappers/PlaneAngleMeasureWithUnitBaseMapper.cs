/*
 * Reuses the inherited measure-with-unit mapping for its value and unit components and only
 * changes the syntax name to PLANE_ANGLE_MEASURE_WITH_UNIT, which is returned for every item.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    public abstract class PlaneAngleMeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit> : MeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit>
        where TItem : class, new()
        where TMeasureValue : class
        where TUnit : class
    {
        private static readonly string[] syntaxes = new[] { "PLANE_ANGLE_MEASURE_WITH_UNIT" };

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
