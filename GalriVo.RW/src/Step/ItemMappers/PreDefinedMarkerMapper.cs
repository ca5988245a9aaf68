/*
 * Maps PreDefinedMarker items, storing the one name attribute the predefined item mapping handles
 * in the item's Name property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class PreDefinedMarkerMapper : PreDefinedMarkerBaseMapper<PreDefinedMarker>
    {
        #region Protected Methods

        protected override void SetName(PreDefinedMarker inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override string GetName(PreDefinedMarker inItem)
        {
            return inItem.Name;
        }

        #endregion Protected Methods
    }
}
