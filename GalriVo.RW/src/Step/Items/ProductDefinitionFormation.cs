/*
 * Version of a product with id and description. Its user name and description come from the linked
 * product, or fall back to its own fields when OfProduct is null.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductDefinitionFormation :
        Item,
        ProductOrFormationOrDefinition,
        ProjectItem,
        ChangeRequestItem,
        DateAndTimeItem
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public Product OfProduct { get; set; }

        public ProductDefinitionFormation() : base()
        {
            Id = string.Empty;
            Description = string.Empty;
            OfProduct = null;
        }

        /// <summary>
        /// Example: with OfProduct set, this returns the product's Id, so this formation's Id is
        /// ignored.
        /// </summary>
        public string GetUserName() { return OfProduct != null ? OfProduct.GetUserName() : Id; }
        public string GetUserDescription() { return OfProduct != null ? OfProduct.GetUserDescription() : Description; }
    }
}
