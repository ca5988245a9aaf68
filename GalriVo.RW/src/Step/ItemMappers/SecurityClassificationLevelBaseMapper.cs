/*
 * Maps SECURITY_CLASSIFICATION_LEVEL items, which carry only what NamedItemMapper reads and
 * writes, so subclasses need only the name accessors.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SecurityClassificationLevelBaseMapper<TItem> : NamedItemMapper<TItem>
        where TItem : class, new()
    {
        static readonly string[] syntaxes = new [] { "SECURITY_CLASSIFICATION_LEVEL" };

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
