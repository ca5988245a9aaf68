/*
 * Binds the next-assembly-usage-occurrence mapping to NextAssemblyUsageOccurrence. Each getter and
 * setter copies one property directly, with no conversion or validation. The base mappers fix the
 * attribute order: the setters run as attributes are read and the getters as the record is
 * written, with the reference designator handled after the product-definition-usage attributes.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class NextAssemblyUsageOccurrenceMapper : NextAssemblyUsageOccurrenceBaseMapper<NextAssemblyUsageOccurrence, ProductDefinitionOrReference>
    {
        protected override void SetId(NextAssemblyUsageOccurrence inItem, string inId)
        {
            inItem.Id = inId;
        }
        protected override void SetName(NextAssemblyUsageOccurrence inItem, string inName)
        {
            inItem.Name = inName;
        }
        protected override void SetDescription(NextAssemblyUsageOccurrence inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }
        /// <summary>
        /// Relating and related are distinct slots. Assigning either to the other's property would
        /// exchange the two product definitions in every written record, because the matching
        /// getters read these same properties.
        /// </summary>
        protected override void SetRelatingProductDefinition(NextAssemblyUsageOccurrence inItem, ProductDefinitionOrReference inRelatingProductDefinition)
        {
            inItem.RelatingProductDefinition = inRelatingProductDefinition;
        }
        protected override void SetRelatedProductDefinition(NextAssemblyUsageOccurrence inItem, ProductDefinitionOrReference inRelatedProductDefinition)
        {
            inItem.RelatedProductDefinition = inRelatedProductDefinition;
        }
        /// <summary>
        /// The designator string is stored exactly as the base mapper read it.
        /// </summary>
        protected override void SetReferenceDesignator(NextAssemblyUsageOccurrence inItem, string inReferenceDesignator)
        {
            inItem.ReferenceDesignator = inReferenceDesignator;
        }

        /// <summary>
        /// The getters feed the base Write, so each must return the property its matching setter
        /// fills.
        /// </summary>
        protected override string GetId(NextAssemblyUsageOccurrence inItem)
        {
            return inItem.Id;
        }

        protected override string GetName(NextAssemblyUsageOccurrence inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(NextAssemblyUsageOccurrence inItem)
        {
            return inItem.Description;
        }

        protected override ProductDefinitionOrReference GetRelatingProductDefinition(NextAssemblyUsageOccurrence inItem)
        {
            return inItem.RelatingProductDefinition;
        }

        protected override ProductDefinitionOrReference GetRelatedProductDefinition(NextAssemblyUsageOccurrence inItem)
        {
            return inItem.RelatedProductDefinition;
        }

        /// <summary>
        /// Supplies the value that AssemblyComponentUsageBaseMapper.Write yields last for this
        /// item.
        /// </summary>
        protected override string GetReferenceDesignator(NextAssemblyUsageOccurrence inItem)
        {
            return inItem.ReferenceDesignator;
        }
    }
}
