/*
 * Uses the shape representation mapping unchanged for records named
 * MANIFOLD_SURFACE_SHAPE_REPRESENTATION. Only the syntax name differs from the base, so name,
 * items and context are handled by ShapeRepresentationBaseMapper.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ManifoldSurfaceShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
        : ShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
            where TItem : class, new()
            where TRepresentationItem : class
            where TRepresentationContext : class
    {
        #region Private Fields

        /// <summary>
        /// The one record name; GetSyntaxes lists it and GetSyntax returns it for every item.
        /// </summary>
        private static readonly string[] syntaxes = new[]
        {
            "MANIFOLD_SURFACE_SHAPE_REPRESENTATION"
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
