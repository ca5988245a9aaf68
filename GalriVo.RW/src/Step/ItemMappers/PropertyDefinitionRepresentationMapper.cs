/*
 * Maps PropertyDefinitionRepresentation items, which pair a represented definition with the
 * representation used for it. The generic mapper accepts any class types for the two parts. The
 * internal subclass sets them to RepresentedDefinition and to a Representation of
 * RepresentationItem in a RepresentationContext.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Adds no members and only chooses the type arguments, so all of its behaviour comes from the
  /// generic class below.
  /// </summary>
  internal class PropertyDefinitionRepresentationMapper : PropertyDefinitionRepresentationMapper<RepresentedDefinition, Representation<RepresentationItem, RepresentationContext>>
  {
  }

  public class PropertyDefinitionRepresentationMapper<TRepresentedDefinition, TRepresentation> : PropertyDefinitionRepresentationBaseMapper<PropertyDefinitionRepresentation<TRepresentedDefinition, TRepresentation>, TRepresentedDefinition, TRepresentation>
  where TRepresentedDefinition : class
  where TRepresentation : class
  {
    protected override void SetDefinition(PropertyDefinitionRepresentation<TRepresentedDefinition, TRepresentation> inItem, TRepresentedDefinition inDefinition)
    {
      inItem.Definition = inDefinition;
    }

    protected override void SetUsedRepresentation(PropertyDefinitionRepresentation<TRepresentedDefinition, TRepresentation> inItem, TRepresentation inUsedRepresentation)
    {
      inItem.UsedRepresentation = inUsedRepresentation;
    }

    protected override TRepresentedDefinition GetDefinition(PropertyDefinitionRepresentation<TRepresentedDefinition, TRepresentation> inItem)
    {
      return inItem.Definition;
    }

    protected override TRepresentation GetUsedRepresentation(PropertyDefinitionRepresentation<TRepresentedDefinition, TRepresentation> inItem)
    {
      return inItem.UsedRepresentation;
    }
  }
}
