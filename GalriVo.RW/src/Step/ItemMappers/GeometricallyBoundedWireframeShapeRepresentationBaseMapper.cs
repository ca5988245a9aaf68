/*
 * Keeps the shape representation mapping as is, with the same name, items and context accessors,
 * and changes only the record name it reads and writes to
 * GEOMETRICALLY_BOUNDED_WIREFRAME_SHAPE_REPRESENTATION.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class GeometricallyBoundedWireframeShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
        : ShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
            where TItem : class, new()
            where TRepresentationItem : class
            where TRepresentationContext : class
    {
        #region Private Fields

        /// <summary>
        /// This table is distinct from the base's; the overrides below return it.
        /// </summary>
        private static readonly string[] syntaxes = new[]
        {
            "GEOMETRICALLY_BOUNDED_WIREFRAME_SHAPE_REPRESENTATION"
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
