/*
 * Reads and writes OPEN_SHELL records with the connected face set layout, overriding only the
 * record name returned by GetSyntaxes and GetSyntax.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class OpenShellBaseMapper<TItem, TFace>
        : ConnectedFaceSetMapper<TItem, TFace>
        where TItem : class, new()
        where TFace : class
    {
        #region Private Fields

        private static readonly string[] syntaxes = new[]
        {
            "OPEN_SHELL"
        };

        #endregion Private Fields

        #region Public Methods

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Every item handled here is written under this one name.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        #endregion Protected Methods
    }
}
