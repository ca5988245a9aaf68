/*
 * Implements the accessors of ProductDefinitionFormationWithSpecifiedSourceBaseMapper for
 * ProductDefinitionFormationWithSpecifiedSource items, with Product as the product type and Source
 * as the make-or-buy type. Id, Description, OfProduct and MakeOrBuy are each assigned by a setter
 * and returned unchanged by a getter, so whatever the base mapper stores on read is what it later
 * writes.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Items;

    class ProductDefinitionFormationWithSpecifiedSourceMapper : ProductDefinitionFormationWithSpecifiedSourceBaseMapper<ProductDefinitionFormationWithSpecifiedSource,
        Product, Source>
    {
        protected override void SetId(ProductDefinitionFormationWithSpecifiedSource inItem,
            string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetDescription(ProductDefinitionFormationWithSpecifiedSource inItem,
            string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetOfProduct(ProductDefinitionFormationWithSpecifiedSource inItem,
            Product inOfProduct)
        {
            inItem.OfProduct = inOfProduct;
        }

        protected override void SetMakeOrBuy(ProductDefinitionFormationWithSpecifiedSource inItem,
            Source inMakeOrBuy)
        {
            inItem.MakeOrBuy = inMakeOrBuy;
        }

        /// <summary>
        /// The getters return the properties as stored, with no check or default, so an item whose
        /// setters never ran returns the properties' initial values.
        /// </summary>
        protected override string GetId(ProductDefinitionFormationWithSpecifiedSource inItem)
        {
            return inItem.Id;
        }

        protected override string GetDescription(ProductDefinitionFormationWithSpecifiedSource inItem)
        {
            return inItem.Description;
        }

        protected override Product GetOfProduct(ProductDefinitionFormationWithSpecifiedSource inItem)
        {
            return inItem.OfProduct;
        }

        protected override Source GetMakeOrBuy(ProductDefinitionFormationWithSpecifiedSource inItem)
        {
            return inItem.MakeOrBuy;
        }
    }
}
