using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Internal mapper attaching unit lists to Items.RepresentationContext, with Items.Unit as the
    /// element type.
    /// </summary>
    internal class GlobalUnitAssignedContextMapper : GlobalUnitAssignedContextBaseMapper<Items.GlobalUnitAssignedContext, Items.RepresentationContext, Items.Unit>
    {
        #region Methods

        /// <summary>
        /// Saves as an instance the units in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inUnits">Saved units.</param>
        protected override void SetUnits(Items.GlobalUnitAssignedContext inItem, List<Items.Unit> inUnits)
        {
            // Stored by reference. SetUnit later fills this same list from binder callbacks.
            inItem.Units = inUnits;
        }

        /// <summary>
        /// Saves as an instance the unit in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inIndix">The indix of the unit to save.</param>
        /// <param name="inUnit">Unit to save.</param>
        protected override void SetUnit(Items.GlobalUnitAssignedContext inItem, int inIndix, Items.Unit inUnit)
        {
            // Relies on the list already holding a slot at inIndix when the callback runs.
            inItem.Units[inIndix] = inUnit;
        }

        /// <summary>
        /// Gets the units saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <returns>An instance of type List{Items.Unit}.</returns>
        protected override List<Items.Unit> GetUnits(Items.GlobalUnitAssignedContext inItem)
        {
            return inItem.Units;
        }
        #endregion
    }
}
