/*
 * Maps PARAMETRIC_REPRESENTATION_CONTEXT as a sub-item whose main syntax is
 * REPRESENTATION_CONTEXT. It adds only syntax names and no attributes.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ParametricRepresentationContextBaseMapper<TItem, TMainItem>
                 : GalriVo.RW.Express.SubItemMapper<TItem, TMainItem>
                 where TItem : class, new()
                 where TMainItem : class
    {
        private static readonly string[] syntaxes = new string[] { "PARAMETRIC_REPRESENTATION_CONTEXT" };

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        public override string GetMainSyntax(object inItem)
        {
            // Ignores its argument, so every item handled here reports REPRESENTATION_CONTEXT as
            // its main syntax.
            return "REPRESENTATION_CONTEXT";
        }
    }
}
