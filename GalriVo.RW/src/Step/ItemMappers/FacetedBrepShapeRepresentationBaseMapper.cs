/*
 * Ties the FACETED_BREP_SHAPE_REPRESENTATION keyword to the shape-representation mapping. It adds
 * no attributes, so every read and write follows the base class unchanged.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class FacetedBrepShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
        : ShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
        where TItem : class, new()
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
        private static readonly string[] syntaxes = new[] { "FACETED_BREP_SHAPE_REPRESENTATION" };

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// The argument is ignored: each instance is written under the single keyword held in
        /// syntaxes.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
