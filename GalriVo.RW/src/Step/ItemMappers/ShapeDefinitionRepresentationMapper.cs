using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Mapper for ShapeDefinitionRepresentation.
  /// </summary>
  internal class ShapeDefinitionRepresentationMapper :
    ShapeDefinitionRepresentationMapper<RepresentationItem>
  {
  }

  /// <summary>
  /// Mapper for ShapeDefinitionRepresentation with set representation item type.
  /// </summary>
  /// <typeparam name="TRepresentationItem">Representation item type.</typeparam>
  public class ShapeDefinitionRepresentationMapper<TRepresentationItem> : ShapeDefinitionRepresentationMapper<PropertyDefinition, ShapeRepresentation<TRepresentationItem, RepresentationContext>>
    where TRepresentationItem : class
  {
  }

  /// <summary>
  /// Mapper for ShapeDefinitionRepresentation with set property definition type and set shape representation type.
  /// </summary>
  /// <typeparam name="TPropertyDefinition">PropertyDefinition type.</typeparam>
  /// <typeparam name="TShapeRepresentation">ShapeRepresentation type.</typeparam>
  public class ShapeDefinitionRepresentationMapper<TPropertyDefinition, TShapeRepresentation> :
    ShapeDefinitionRepresentationBaseMapper<ShapeDefinitionRepresentation<TPropertyDefinition, TShapeRepresentation>, TPropertyDefinition, TShapeRepresentation>
    where TPropertyDefinition : class
    where TShapeRepresentation : class
  {
    /// <summary>
    /// Plain assignment; the shape representation and definition types are fixed by the generic
    /// arguments chosen in the subclasses above.
    /// </summary>
    protected override void SetDefinition(ShapeDefinitionRepresentation<TPropertyDefinition, TShapeRepresentation> inItem, TPropertyDefinition inDefinition)
    {
      inItem.Definition = inDefinition;
    }

    /// <summary>
    /// Receives the resolved reference from the base mapper's binding callback.
    /// </summary>
    protected override void SetUsedRepresentation(ShapeDefinitionRepresentation<TPropertyDefinition, TShapeRepresentation> inItem, TShapeRepresentation inUsedRepresentation)
    {
      inItem.UsedRepresentation = inUsedRepresentation;
    }

    protected override TPropertyDefinition GetDefinition(ShapeDefinitionRepresentation<TPropertyDefinition, TShapeRepresentation> inItem)
    {
      return inItem.Definition;
    }

    /// <summary>
    /// Its result is both written as a reference and listed among referenced items by the base
    /// mapper.
    /// </summary>
    protected override TShapeRepresentation GetUsedRepresentation(ShapeDefinitionRepresentation<TPropertyDefinition, TShapeRepresentation> inItem)
    {
      return inItem.UsedRepresentation;
    }
  }
}
