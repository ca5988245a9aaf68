/*
 * Maps the RATIO_UNIT keyword as a sub-item of a main record; GetMainSyntax ignores its argument
 * and always names NAMED_UNIT as the main record's keyword.
 */
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class RatioUnitBaseMapper<TItem, TMainItem> : SubItemMapper<TItem, TMainItem> where TItem : class, new() where TMainItem : class
    {
        private static readonly string[] syntaxes = new string[] { "RATIO_UNIT" };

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
            return "NAMED_UNIT";
        }
    }
}
