/*
 * Ties items to the COLOUR keyword on top of ItemMapper, adding no attributes of its own, so
 * derived colour mappers take over only this keyword handling.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ColourBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        static readonly string[] syntaxes = new [] { "COLOUR" };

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
