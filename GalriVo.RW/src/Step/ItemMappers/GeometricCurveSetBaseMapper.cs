/*
 * Reuses the geometric set mapping unchanged and only renames the record to GEOMETRIC_CURVE_SET,
 * so its attributes are read and written exactly as the base does.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class GeometricCurveSetBaseMapper<TItem, TGeometricSetSelect>
        : GeometricSetBaseMapper<TItem, TGeometricSetSelect>
        where TItem : class, new()
        where TGeometricSetSelect : class
    {
        #region Private Fields

        /// <summary>
        /// Separate from the base's own name table; the overrides below return this one instead.
        /// </summary>
        private static readonly string[] syntaxes = new[]
        {
            "GEOMETRIC_CURVE_SET"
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
