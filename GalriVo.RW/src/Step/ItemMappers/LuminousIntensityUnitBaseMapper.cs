/*
 * Maps items of the LUMINOUS_INTENSITY_UNIT syntax as a sub-item whose main item is a NAMED_UNIT.
 * It adds no attributes of its own, only these syntax names.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class LuminousIntensityUnitBaseMapper<TItem, TMainItem>
              : GalriVo.RW.Express.SubItemMapper<TItem, TMainItem>
              where TItem : class, new()
              where TMainItem : class
    {
        private static readonly string[] syntaxes = new string[] { "LUMINOUS_INTENSITY_UNIT" };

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
            // Ignores its argument, so every item handled here reports NAMED_UNIT as its main
            // syntax.
            return "NAMED_UNIT";
        }
    }
}
