/*
 * Gives ProductRelatedProductCategoryBaseMapper access to ProductRelatedProductCategory's Name,
 * Description and ProductList, with Product as the element type. SetProducts stores the list it
 * receives as ProductList, so the later per-index writes and GetProducts all work on that same
 * list.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Items;
    using System.Collections.Generic;

    class ProductRelatedProductCategoryMapper : ProductRelatedProductCategoryBaseMapper<ProductRelatedProductCategory,
        Product>
    {
        protected override void SetName(ProductRelatedProductCategory inItem,
            string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(ProductRelatedProductCategory inItem,
            string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetProducts(ProductRelatedProductCategory inItem,
            List<Product> inProducts)
        {
            inItem.ProductList = inProducts;
        }

        /// <summary>
        /// Replaces the entry at inIndix in the list stored by SetProducts. The index must be below
        /// the list's Count, or List&lt;T&gt; throws ArgumentOutOfRangeException.
        /// </summary>
        protected override void SetProduct(ProductRelatedProductCategory inItem,
            int inIndix, Product inProduct)
        {
            inItem.ProductList[inIndix] = inProduct;
        }

        protected override string GetName(ProductRelatedProductCategory inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(ProductRelatedProductCategory inItem)
        {
            return inItem.Description;
        }

        protected override List<Product> GetProducts(ProductRelatedProductCategory inItem)
        {
            return inItem.ProductList;
        }
    }
}
