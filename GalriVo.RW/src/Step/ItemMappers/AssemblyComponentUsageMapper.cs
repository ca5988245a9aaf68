/*
 * Binds the generic assembly-component-usage mapping to AssemblyComponentUsage. Each getter and
 * setter copies one property directly, with no conversion or checks. The base mappers call the
 * setters in attribute order while reading and the getters while writing, so each pair must name
 * the same property for a written record to read back unchanged.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class AssemblyComponentUsageMapper : AssemblyComponentUsageBaseMapper<AssemblyComponentUsage, ProductDefinitionOrReference>
	{
        protected override void SetId(AssemblyComponentUsage inItem, string inId)
        {
            inItem.Id = inId;
        }
        protected override void SetName(AssemblyComponentUsage inItem, string inName)
        {
            inItem.Name = inName;
        }
        protected override void SetDescription(AssemblyComponentUsage inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }
        /// <summary>
        /// Relating and related are separate slots that are filled by separate calls. Assigning one
        /// to the other's property would exchange the two product definitions in every record this
        /// mapper writes, because the getters below read these same properties.
        /// </summary>
        protected override void SetRelatingProductDefinition(AssemblyComponentUsage inItem, ProductDefinitionOrReference inRelatingProductDefinition)
        {
            inItem.RelatingProductDefinition = inRelatingProductDefinition;
        }
        protected override void SetRelatedProductDefinition(AssemblyComponentUsage inItem, ProductDefinitionOrReference inRelatedProductDefinition)
        {
            inItem.RelatedProductDefinition = inRelatedProductDefinition;
        }
        /// <summary>
        /// Receives the string that AssemblyComponentUsageBaseMapper reads after all the
        /// product-definition-usage attributes, and stores it unchanged.
        /// </summary>
        protected override void SetReferenceDesignator(AssemblyComponentUsage inItem, string inReferenceDesignator)
        {
            inItem.ReferenceDesignator = inReferenceDesignator;
        }

        protected override string GetId(AssemblyComponentUsage inItem)
        {
            return inItem.Id;
        }

        protected override string GetName(AssemblyComponentUsage inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(AssemblyComponentUsage inItem)
        {
            return inItem.Description;
        }

        /// <summary>
        /// GetRelatingProductDefinition and GetRelatedProductDefinition return the stored
        /// references as they are, so an item whose definitions were never set hands null to the
        /// base writer.
        /// </summary>
        protected override ProductDefinitionOrReference GetRelatingProductDefinition(AssemblyComponentUsage inItem)
        {
            return inItem.RelatingProductDefinition;
        }

        protected override ProductDefinitionOrReference GetRelatedProductDefinition(AssemblyComponentUsage inItem)
        {
            return inItem.RelatedProductDefinition;
        }

        /// <summary>
        /// Feeds the last value that AssemblyComponentUsageBaseMapper.Write yields for this item.
        /// </summary>
        protected override string GetReferenceDesignator(AssemblyComponentUsage inItem)
        {
            return inItem.ReferenceDesignator;
        }

    }
}
