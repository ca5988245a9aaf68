/*
 * Completes the value representation item mapping for the ValueRepresentationItem and MeasureValue
 * types. It passes the name and the value component directly between the item's properties and the
 * base mapper's read and write steps.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper class representing mapping of <see cref="ValueRepresentationItem"/> item to text form in STEP-file
    /// </summary>
    public sealed class ValueRepresentationItemMapper : ValueRepresentationItemBaseMapper<ValueRepresentationItem, MeasureValue>
    {
        protected override void SetName(ValueRepresentationItem inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// Called from a binder callback with the resolved measure value, unless the record ended
        /// before that attribute.
        /// </summary>
        protected override void SetValueComponent(ValueRepresentationItem inItem, MeasureValue inValueComponent)
        {
            inItem.ValueComponent = inValueComponent;
        }

        protected override string GetName(ValueRepresentationItem inItem)
        {
            return inItem.Name;
        }

        protected override MeasureValue GetValueComponent(ValueRepresentationItem inItem)
        {
            return inItem.ValueComponent;
        }
    }
}
