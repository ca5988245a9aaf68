/*
 * Product definition that links a formation and a context. Its user name and description are taken
 * from the formation when there is one, which in turn takes them from its product.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductDefinition :
        CharacterizedProductDefinition,
        CharacterizedDefinition,
        ProductDefinitionOrReference,
        ProductOrFormationOrDefinition,
        ProjectItem,
        ClassUsageEffectivityContextItem, DateAndTimeItem, NameAttributeSelect
    {
        public ProductDefinitionFormation Formation { get; set; }
        public ProductDefinitionContext FrameOfReference { get; set; }
        public string Id { get; set; }
        public string Description { get; set; }

        public ProductDefinition() : base()
        {
            Formation = null;
            FrameOfReference = null;
            Id = string.Empty;
            Description = string.Empty;
        }

        /// <summary>
        /// Delegates down the chain: with a formation linked to a product, the result is that
        /// product's Id. With a formation but no product, it is the formation's Id, and with no
        /// formation it is this Id.
        /// </summary>
        public string GetUserName()
        {
            if (Formation != null)
                return Formation.GetUserName();
            else
                return Id;
        }
        /// <summary>
        /// Follows the same chain as GetUserName, ending at the first Description found.
        /// </summary>
        public string GetUserDescr()
        {
            if (Formation != null)
                return Formation.GetUserDescription();
            else
                return Description;
        }
    }
}
