/*
 * Maps ProductDefinitionRelationship items by overriding the base relationship mapper's accessors
 * with direct property reads and writes. Each setter and getter pair touches one property: Id,
 * Name, Description, or the relating or related product definition, both typed
 * ProductDefinitionOrReference. The overrides keep no state and do no conversion, so a value
 * stored through a setter comes back unchanged from the matching getter.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  internal class ProductDefinitionRelationshipMapper : ProductDefinitionRelationshipBaseMapper<ProductDefinitionRelationship, ProductDefinitionOrReference>
  {
    protected override void SetId(ProductDefinitionRelationship inItem, string inId)
    {
      inItem.Id = inId;
    }

    protected override void SetName(ProductDefinitionRelationship inItem, string inName)
    {
      inItem.Name = inName;
    }

    protected override void SetDescription(ProductDefinitionRelationship inItem, string inDescription)
    {
      inItem.Description = inDescription;
    }

    /// <summary>
    /// Both ends share one type, so the relating and related sides differ only in the property they
    /// target; swapping the two setters would reverse the direction of the relationship.
    /// </summary>
    protected override void SetRelatingProductDefinition(ProductDefinitionRelationship inItem, ProductDefinitionOrReference inRelatingProductDefinition)
    {
      inItem.RelatingProductDefinition = inRelatingProductDefinition;
    }

    protected override void SetRelatedProductDefinition(ProductDefinitionRelationship inItem, ProductDefinitionOrReference inRelatedProductDefinition)
    {
      inItem.RelatedProductDefinition = inRelatedProductDefinition;
    }

    protected override string GetId(ProductDefinitionRelationship inItem)
    {
      return inItem.Id;
    }

    protected override string GetName(ProductDefinitionRelationship inItem)
    {
      return inItem.Name;
    }

    protected override string GetDescription(ProductDefinitionRelationship inItem)
    {
      return inItem.Description;
    }

    protected override ProductDefinitionOrReference GetRelatingProductDefinition(ProductDefinitionRelationship inItem)
    {
      return inItem.RelatingProductDefinition;
    }

    protected override ProductDefinitionOrReference GetRelatedProductDefinition(ProductDefinitionRelationship inItem)
    {
      return inItem.RelatedProductDefinition;
    }
  }
}
