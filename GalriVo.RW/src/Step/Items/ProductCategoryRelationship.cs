/*
 * Links a category to a subcategory with a description; both links start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductCategoryRelationship :
        RepresentationItem
    {
        public string Description { get; set; }
        public ProductCategory Category { get; set; }
        public ProductCategory SubCategory { get; set; }

        public ProductCategoryRelationship() : base()
        {
            Description = string.Empty;
            Category = null;
            SubCategory = null;
        }
    }
}
