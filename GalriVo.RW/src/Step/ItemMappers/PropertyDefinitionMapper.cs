/*
 * Gives the property definition base mapper direct access to a PropertyDefinition's Name,
 * Description and Definition, the last typed as CharacterizedDefinition. Each getter returns what
 * its paired setter stored, with no conversion.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  internal class PropertyDefinitionMapper : PropertyDefinitionBaseMapper<PropertyDefinition, CharacterizedDefinition>
  {
    protected override void SetName(PropertyDefinition inItem, string inName)
    {
      inItem.Name = inName;
    }

    protected override void SetDescription(PropertyDefinition inItem, string inDescription)
    {
      inItem.Description = inDescription;
    }

    protected override void SetDefinition(PropertyDefinition inItem, CharacterizedDefinition inDefinition)
    {
      inItem.Definition = inDefinition;
    }

    protected override string GetName(PropertyDefinition inItem)
    {
      return inItem.Name;
    }

    protected override string GetDescription(PropertyDefinition inItem)
    {
      return inItem.Description;
    }

    protected override CharacterizedDefinition GetDefinition(PropertyDefinition inItem)
    {
      return inItem.Definition;
    }
  }
}
