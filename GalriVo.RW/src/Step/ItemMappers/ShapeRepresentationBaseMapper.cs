/*
 * Reuses the representation layout unchanged (name, then item list, then context) but lists and
 * writes the SHAPE_REPRESENTATION keyword instead. This works because GetSyntaxes and GetSyntax
 * are overridden while Read and Write are inherited.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext> : RepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
        where TItem : class, new()
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
        static readonly string[] syntaxes = new [] { "SHAPE_REPRESENTATION" };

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
