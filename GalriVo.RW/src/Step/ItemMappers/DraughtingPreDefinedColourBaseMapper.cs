/*
 * Maps pre-defined items under the syntax name DRAUGHTING_PRE_DEFINED_COLOUR and inherits all
 * reading and writing of their fields from the pre-defined item mapping.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DraughtingPreDefinedColourBaseMapper<TItem> : PreDefinedItemBaseMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = new[] { "DRAUGHTING_PRE_DEFINED_COLOUR" };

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
