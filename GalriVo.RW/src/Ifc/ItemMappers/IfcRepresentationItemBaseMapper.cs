namespace GalriVo.RW.Ifc.ItemMappers
{
    using Express;

    /// <summary>
    /// Base item mapper for IFCREPRESENTATIONITEM.
    /// </summary>
    public abstract class IfcRepresentationItemBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        /// <summary>
        /// The single record keyword this mapper handles. It serves both for lookup by GetSyntaxes
        /// and as the keyword written for every item.
        /// </summary>
        private static readonly string[] syntaxes = { "IFCREPRESENTATIONITEM" };

        /// <summary>
        /// Gets the relevant syntaxes for relevant implementation.
        /// </summary>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Gets the syntax for a specified item.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
