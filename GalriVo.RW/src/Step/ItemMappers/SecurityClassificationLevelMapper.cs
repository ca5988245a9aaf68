/*
 * Binds SecurityClassificationLevel items to the security-classification-level mapping by reading
 * and writing the item's Name property directly.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class SecurityClassificationLevelMapper : SecurityClassificationLevelBaseMapper<SecurityClassificationLevel>
    {
        protected override void SetName(SecurityClassificationLevel inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override string GetName(SecurityClassificationLevel inItem)
        {
            return inItem.Name;
        }
    }
}
