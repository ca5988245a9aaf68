/*
 * Ties a named item mapper to the APPLICATION_CONTEXT keyword, so only the name string that
 * NamedItemMapper reads and writes is mapped.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ApplicationContextBaseMapper<TItem> : NamedItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "APPLICATION_CONTEXT" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];
    }
}
