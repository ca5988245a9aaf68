/*
 * Keeps the inherited composite curve mapping but reports COMPOSITE_CURVE_ON_SURFACE as its only
 * syntax name. The boundary curve mapper derives from this class and replaces that name again.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Step.Items;

    public abstract class CompositeCurveOnSurfaceBaseMapper<TItem, TCompositeCurveSegment> : CompositeCurveBaseMapper<TItem, TCompositeCurveSegment>
        where TItem : class, new()
        where TCompositeCurveSegment : class
    {
        private static readonly string[] syntaxes = new[] { "COMPOSITE_CURVE_ON_SURFACE" };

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
