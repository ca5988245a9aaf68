/*
 * Connects the generic product-definition-with-documents mapping to the concrete item, formation,
 * context and Document types by routing each inherited accessor to the matching property. Setters
 * are used when a record is read and getters when one is written, so each setter and getter pair
 * has to address the same property for data to survive a read followed by a write.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper class representing mapping of <see cref="ProductDefinitionWithAssociatedDocuments"/> item to text form in STEP-file
    /// </summary>
    class ProductDefinitionWithAssociatedDocumentsMapper : ProductDefinitionWithAssociatedDocumentsBaseMapper<ProductDefinitionWithAssociatedDocuments, ProductDefinitionFormation, ProductDefinitionContext, Document>
    {
        protected override void SetId(ProductDefinitionWithAssociatedDocuments inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetDescription(ProductDefinitionWithAssociatedDocuments inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetFormation(ProductDefinitionWithAssociatedDocuments inItem, ProductDefinitionFormation inFormation)
        {
            inItem.Formation = inFormation;
        }

        protected override void SetFrameOfReference(ProductDefinitionWithAssociatedDocuments inItem, ProductDefinitionContext inFrameOfReference)
        {
            inItem.FrameOfReference = inFrameOfReference;
        }

        /// <summary>
        /// Installs the whole list that Read builds before binding; the index overload below then
        /// fills it slot by slot.
        /// </summary>
        protected override void SetDocumentationIds(ProductDefinitionWithAssociatedDocuments inItem, List<Document> inDocumentationIds)
        {
            inItem.DocumentationIds = inDocumentationIds;
        }

        /// <summary>
        /// Writes into the list already on the item, so it throws if DocumentationIds was never set
        /// or if the index is not below its count; Read sets the list first.
        /// </summary>
        protected override void SetDocumentationIds(ProductDefinitionWithAssociatedDocuments inItem, int inIndix, Document inDocumentationIds)
        {
            inItem.DocumentationIds[inIndix] = inDocumentationIds;
        }

        protected override string GetId(ProductDefinitionWithAssociatedDocuments inItem)
        {
            return inItem.Id;
        }

        protected override string GetDescription(ProductDefinitionWithAssociatedDocuments inItem)
        {
            return inItem.Description;
        }

        protected override ProductDefinitionFormation GetFormation(ProductDefinitionWithAssociatedDocuments inItem)
        {
            return inItem.Formation;
        }

        protected override ProductDefinitionContext GetFrameOfReference(ProductDefinitionWithAssociatedDocuments inItem)
        {
            return inItem.FrameOfReference;
        }

        protected override List<Document> GetDocumentationIds(ProductDefinitionWithAssociatedDocuments inItem)
        {
            return inItem.DocumentationIds;
        }
    }
}
