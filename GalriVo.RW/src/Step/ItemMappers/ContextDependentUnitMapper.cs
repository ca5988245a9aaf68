using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Internal mapper binding context dependent units to Items.ContextDependentUnit, attached
    /// under NamedUnit.
    /// </summary>
    internal class ContextDependentUnitMapper : ContextDependentUnitBaseMapper<Items.ContextDependentUnit, Items.DimensionalExponents, NamedUnit>
    {
        #region Methods

        /// <summary>
        /// Saves the specified dimensions in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inDimensions">The dimensional explonent.</param>
        protected override void SetDimensions(Items.ContextDependentUnit inItem, Items.DimensionalExponents inDimensions)
        {
            // May be called late, from a binder callback, once the referenced dimensional
            // exponents entity is resolved.
            inItem.Dimensions = inDimensions;
        }

        /// <summary>
        /// Saves as an instance the name in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inName">Saved name.</param>
        protected override void SetName(Items.ContextDependentUnit inItem, string inName)
        {
            // Set during the sequential read, after the dimensions value has been passed.
            inItem.Name = inName;
        }

        /// <summary>
        /// Gets the dimensional explonent that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type Items.DimensionalExponents.</returns>
        protected override Items.DimensionalExponents GetDimensions(Items.ContextDependentUnit inItem)
        {
            return inItem.Dimensions;
        }

        /// <summary>
        /// Gets the The name that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.String.</returns>
        protected override string GetName(Items.ContextDependentUnit inItem)
        {
            return inItem.Name;
        }
        #endregion
    }
}
