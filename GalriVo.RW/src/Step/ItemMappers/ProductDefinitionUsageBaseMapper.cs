/*
 * Narrows the product definition relationship base mapper to the PRODUCT_DEFINITION_USAGE entity
 * name, leaving the field layout to the relationship base.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
  public abstract class ProductDefinitionUsageBaseMapper<TItem, TProductDefinitionOrReference> : ProductDefinitionRelationshipBaseMapper<TItem, TProductDefinitionOrReference> 
  where TItem : class, new()
  where TProductDefinitionOrReference : class
  {
    private static readonly string[] syntaxes = new string[] { 
      "PRODUCT_DEFINITION_USAGE"
    };

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      // Every item gets the first and only entry, so the written name never depends on the item's
      // contents.
      return GetSyntaxes()[0];
    }

  }
}
