/*
 * Supplies NameAttributeBaseMapper with accessors for NameAttribute<NameAttributeSelect>. They get
 * and set its string attribute value and its named item. Each override only forwards to a
 * property, so the parameter order is set entirely by the base mapper.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class NameAttributeMapper : NameAttributeBaseMapper<NameAttribute<NameAttributeSelect>, NameAttributeSelect>
    {
        protected override void SetAttributeValue(NameAttribute<NameAttributeSelect> inItem, string inAttributeValue)
        {
            inItem.AttributeValue = inAttributeValue;
        }

        protected override void SetNamedItem(NameAttribute<NameAttributeSelect> inItem, NameAttributeSelect inNamedItem)
        {
            inItem.NamedItem = inNamedItem;
        }

        protected override string GetAttributeValue(NameAttribute<NameAttributeSelect> inItem)
        {
            return inItem.AttributeValue;
        }

        protected override NameAttributeSelect GetNamedItem(NameAttribute<NameAttributeSelect> inItem)
        {
            return inItem.NamedItem;
        }
    }
}
