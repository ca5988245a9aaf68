/*
 * Binds the APPROVAL_STATUS keyword to a named item mapper, so the record maps only the name
 * string that NamedItemMapper reads and writes.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ApprovalStatusBaseMapper<TItem> : NamedItemMapper<TItem>
         where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "APPROVAL_STATUS" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];
    }
}
