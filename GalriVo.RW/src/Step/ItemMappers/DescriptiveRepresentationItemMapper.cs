/*
 * Binds DescriptiveRepresentationItem to the base mapper by forwarding the name and description
 * hooks to the item's Name and Description properties.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class DescriptiveRepresentationItemMapper : DescriptiveRepresentationItemBaseMapper<DescriptiveRepresentationItem>
    {
        /// <summary>
        /// SetName and GetName are hooks declared above DescriptiveRepresentationItemBaseMapper in
        /// the hierarchy.
        /// </summary>
        protected override void SetName(DescriptiveRepresentationItem inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(DescriptiveRepresentationItem inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override string GetName(DescriptiveRepresentationItem inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(DescriptiveRepresentationItem inItem)
        {
            return inItem.Description;
        }
    }
}
