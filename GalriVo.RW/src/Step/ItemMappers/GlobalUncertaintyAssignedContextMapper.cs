using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Internal mapper attaching uncertainty lists to Items.RepresentationContext, with
    /// Items.UncertaintyMeasureWithUnit as the element type.
    /// </summary>
    internal class GlobalUncertaintyAssignedContextMapper : GlobalUncertaintyAssignedContextBaseMapper<Items.GlobalUncertaintyAssignedContext, Items.RepresentationContext, Items.UncertaintyMeasureWithUnit>
    {
        #region Methods

        /// <summary>
        /// Saves as an instance the uncertainty in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inUncertainty">Saved uncertainty.</param>
        protected override void SetUncertainty(Items.GlobalUncertaintyAssignedContext inItem, List<Items.UncertaintyMeasureWithUnit> inUncertainty)
        {
            // Stored by reference. The indexed overload later fills this same list from binder
            // callbacks.
            inItem.Uncertainty = inUncertainty;
        }

        /// <summary>
        /// Saves as an instance the uncertainty in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inIndix">The indix of the uncertainty to save.</param>
        /// <param name="inUncertainty">Uncertainty to save.</param>
        protected override void SetUncertainty(Items.GlobalUncertaintyAssignedContext inItem, int inIndix, Items.UncertaintyMeasureWithUnit inUncertainty)
        {
            // Relies on the list already holding a slot at inIndix when the callback runs.
            inItem.Uncertainty[inIndix] = inUncertainty;
        }

        /// <summary>
        /// Gets the uncertainty that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type List{Items.UncertaintyMeasureWithUnit}.</returns>
        protected override List<Items.UncertaintyMeasureWithUnit> GetUncertainty(Items.GlobalUncertaintyAssignedContext inItem)
        {
            return inItem.Uncertainty;
        }
        #endregion
    }
}
