/*
 * Maps ProductDefinitionShape items by wiring the name, description and definition accessors of
 * the property definition mapper chain straight to the item's Name, Description and Definition
 * properties.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using GalriVo.RW.Step.Items;

    public class ProductDefinitionShapeMapper : ProductDefinitionShapeBaseMapper<ProductDefinitionShape, CharacterizedDefinition>
    {     
      protected override void SetName(ProductDefinitionShape inItem, string inName)
      {
         inItem.Name = inName;
      }

	  protected override void SetDescription(ProductDefinitionShape inItem, string inDescription)
	  {
	     inItem.Description = inDescription;
	  }

	  /// <summary>
	  /// Called from the binder callback in the base Read, with the definition already cast to
	  /// CharacterizedDefinition.
	  /// </summary>
	  protected override void SetDefinition(ProductDefinitionShape inItem, CharacterizedDefinition inDefinition)
	  {
	     inItem.Definition = inDefinition;
	  }


      protected override string GetName(ProductDefinitionShape inItem)
      {
         return inItem.Name;
      }

      protected override string GetDescription(ProductDefinitionShape inItem)
      {
         return inItem.Description;
      }

      protected override CharacterizedDefinition GetDefinition(ProductDefinitionShape inItem)
      {
         return inItem.Definition;
      }
   }
}
