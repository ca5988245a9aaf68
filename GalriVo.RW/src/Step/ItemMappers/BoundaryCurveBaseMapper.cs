/*
 * Ties item types that are mapped as composite curves on a surface to the single syntax name
 * BOUNDARY_CURVE. All reading and writing of their fields is left to the inherited mapping, and
 * every item reports that same name whatever it contains.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Step.Items;

    public abstract class BoundaryCurveBaseMapper<TItem, TCompositeCurveSegment> : CompositeCurveOnSurfaceBaseMapper<TItem, TCompositeCurveSegment>
        where TItem : class, new()
        where TCompositeCurveSegment : class
    {
        private static readonly string[] syntaxes = new[] { "BOUNDARY_CURVE" };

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
