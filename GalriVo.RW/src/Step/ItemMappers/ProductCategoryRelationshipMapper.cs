/*
 * Connects ProductCategoryRelationship's Name, Description, Category and SubCategory properties to
 * the accessors of ProductCategoryRelationshipBaseMapper, with ProductCategory as the category
 * type. Every setter assigns the matching property and every getter returns it unchanged, so the
 * base mapper reads into and writes from exactly those properties.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Items;

    class ProductCategoryRelationshipMapper : ProductCategoryRelationshipBaseMapper<ProductCategoryRelationship,
        ProductCategory>
    {
        /// <summary>
        /// SetName and GetName override accessors declared higher in the mapper hierarchy;
        /// ProductCategoryRelationshipBaseMapper itself handles only the description and the two
        /// categories.
        /// </summary>
        protected override void SetName(ProductCategoryRelationship inItem,
            string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(ProductCategoryRelationship inItem,
            string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetCategory(ProductCategoryRelationship inItem,
            ProductCategory inCategory)
        {
            inItem.Category = inCategory;
        }

        protected override void SetSubCategory(ProductCategoryRelationship inItem,
            ProductCategory inSubCategory)
        {
            inItem.SubCategory = inSubCategory;
        }

        protected override string GetName(ProductCategoryRelationship inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(ProductCategoryRelationship inItem)
        {
            return inItem.Description;
        }

        protected override ProductCategory GetCategory(ProductCategoryRelationship inItem)
        {
            return inItem.Category;
        }

        protected override ProductCategory GetSubCategory(ProductCategoryRelationship inItem)
        {
            return inItem.SubCategory;
        }
    }
}
