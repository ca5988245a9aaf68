/*
 * Gives the predefined item mapping the record name PRE_DEFINED_MARKER. Reading and writing are
 * left entirely to PreDefinedItemBaseMapper, and GetSyntaxes and GetSyntax return only this name.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class PreDefinedMarkerBaseMapper<TItem>
        : PreDefinedItemBaseMapper<TItem>
        where TItem : class, new()
    {
        #region Private Fields

        private static readonly string[] syntaxes = new[]
        {
            "PRE_DEFINED_MARKER"
        };

        #endregion Private Fields

        #region Public Methods

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        #endregion Protected Methods
    }
}
