/*
 * Binds ProductDefinition's Id, Description, Formation and FrameOfReference properties to the
 * accessors ProductDefinitionBaseMapper uses, with ProductDefinitionFormation and
 * ProductDefinitionContext as the referenced types. Each setter stores its argument in the
 * matching property and each getter returns it, with no checks.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Items;

    class ProductDefinitionMapper : ProductDefinitionBaseMapper<ProductDefinition,
        ProductDefinitionFormation, ProductDefinitionContext>
    {
        protected override void SetId(ProductDefinition inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetDescription(ProductDefinition inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// In the base Read, Formation and FrameOfReference are set from binder callbacks, while Id
        /// and Description are set directly from string values.
        /// </summary>
        protected override void SetFormation(ProductDefinition inItem, ProductDefinitionFormation inFormation)
        {
            inItem.Formation = inFormation;
        }

        protected override void SetFrameOfReference(ProductDefinition inItem, ProductDefinitionContext inFrameOfReference)
        {
            inItem.FrameOfReference = inFrameOfReference;
        }

        protected override string GetId(ProductDefinition inItem)
        {
            return inItem.Id;
        }

        protected override string GetDescription(ProductDefinition inItem)
        {
            return inItem.Description;
        }

        protected override ProductDefinitionFormation GetFormation(ProductDefinition inItem)
        {
            return inItem.Formation;
        }

        protected override ProductDefinitionContext GetFrameOfReference(ProductDefinition inItem)
        {
            return inItem.FrameOfReference;
        }
    }
}
