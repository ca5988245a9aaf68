/*
 * Maps ProductDefinitionUsage items through the usage base mapper, so they are read and written
 * under PRODUCT_DEFINITION_USAGE. Each override is a direct property access to Id, Name,
 * Description, or the relating or related product definition. The overrides keep no state and do
 * no conversion, so what a setter stores is exactly what the paired getter returns.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  internal class ProductDefinitionUsageMapper : ProductDefinitionUsageBaseMapper<ProductDefinitionUsage, ProductDefinitionOrReference>
  {
    protected override void SetId(ProductDefinitionUsage inItem, string inId)
    {
      inItem.Id = inId;
    }

    protected override void SetName(ProductDefinitionUsage inItem, string inName)
    {
      inItem.Name = inName;
    }

    protected override void SetDescription(ProductDefinitionUsage inItem, string inDescription)
    {
      inItem.Description = inDescription;
    }

    /// <summary>
    /// The relating and related ends share the ProductDefinitionOrReference type, so only the
    /// target property tells them apart; swapping these two setters would reverse the usage.
    /// </summary>
    protected override void SetRelatingProductDefinition(ProductDefinitionUsage inItem, ProductDefinitionOrReference inRelatingProductDefinition)
    {
      inItem.RelatingProductDefinition = inRelatingProductDefinition;
    }

    protected override void SetRelatedProductDefinition(ProductDefinitionUsage inItem, ProductDefinitionOrReference inRelatedProductDefinition)
    {
      inItem.RelatedProductDefinition = inRelatedProductDefinition;
    }

    protected override string GetId(ProductDefinitionUsage inItem)
    {
      return inItem.Id;
    }

    protected override string GetName(ProductDefinitionUsage inItem)
    {
      return inItem.Name;
    }

    protected override string GetDescription(ProductDefinitionUsage inItem)
    {
      return inItem.Description;
    }

    protected override ProductDefinitionOrReference GetRelatingProductDefinition(ProductDefinitionUsage inItem)
    {
      return inItem.RelatingProductDefinition;
    }

    protected override ProductDefinitionOrReference GetRelatedProductDefinition(ProductDefinitionUsage inItem)
    {
      return inItem.RelatedProductDefinition;
    }
  }
}
