/*
 * Supplies the ADVANCED_BREP_SHAPE_REPRESENTATION keyword to a generic shape-representation
 * mapper. Attribute reading and writing stay with ShapeRepresentationBaseMapper, and the item
 * accessors are left to concrete subclasses.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class AdvancedBrepShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext> : ShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
        where TItem : class, new()
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
        private static readonly string[] syntaxes = {"ADVANCED_BREP_SHAPE_REPRESENTATION"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Every item maps to the single keyword, whatever its contents.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
