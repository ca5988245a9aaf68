/*
 * Reuses the inherited representation mapping, with its items and its context, and only changes
 * the syntax name to DEFINITIONAL_REPRESENTATION. That name is returned for every item, regardless
 * of its contents.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DefinitionalRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext> : RepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
        where TItem : class, new()
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
        private static readonly string[] syntaxes = new[] { "DEFINITIONAL_REPRESENTATION" };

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
