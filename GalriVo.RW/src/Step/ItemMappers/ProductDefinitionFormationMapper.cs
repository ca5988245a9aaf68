/*
 * Binds ProductDefinitionFormation items to the product-definition-formation mapping, with Product
 * as the referenced type. Every accessor reads or writes the matching property directly, with no
 * conversion or checks.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class ProductDefinitionFormationMapper : ProductDefinitionFormationBaseMapper<ProductDefinitionFormation, Product>
    {
        protected override void SetId(ProductDefinitionFormation inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetDescription(ProductDefinitionFormation inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// Receives the value from the binder callback in the base Read, already cast to Product.
        /// </summary>
        protected override void SetOfProduct(ProductDefinitionFormation inItem, Product inOfProduct)
        {
            inItem.OfProduct = inOfProduct;
        }

        protected override string GetId(ProductDefinitionFormation inItem)
        {
            return inItem.Id;
        }

        protected override string GetDescription(ProductDefinitionFormation inItem)
        {
            return inItem.Description;
        }
        
        protected override Product GetOfProduct(ProductDefinitionFormation inItem)
        {
            return inItem.OfProduct;
        }
    }
}
