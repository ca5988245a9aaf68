/*
 * Concrete mapper for ProductCategory items: each abstract accessor from the base mappers reads or
 * writes the matching Name or Description property directly, with no conversion or checks.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ProductCategoryMapper : ProductCategoryBaseMapper<ProductCategory>
    {
        protected override void SetName(ProductCategory inItem, string inName)
            => inItem.Name = inName;

        protected override void SetDescription(ProductCategory inItem, string inDescription)
            => inItem.Description = inDescription;

        protected override string GetName(ProductCategory inItem)
            => inItem.Name;

        protected override string GetDescription(ProductCategory inItem)
            => inItem.Description;
    }
}
