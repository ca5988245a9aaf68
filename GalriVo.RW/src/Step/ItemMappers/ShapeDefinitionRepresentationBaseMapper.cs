using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for ShapeDefinitionRepresentation or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">ShapeDefinitionRepresentation type.</typeparam>
  /// <typeparam name="TPropertyDefinition">PropertyDefinition type.</typeparam>
  /// <typeparam name="TShapeRepresentation">ShapeRepresentation type.</typeparam>
  public abstract class ShapeDefinitionRepresentationBaseMapper<TItem, TPropertyDefinition, TShapeRepresentation> :
    PropertyDefinitionRepresentationBaseMapper<TItem, TPropertyDefinition, TShapeRepresentation>
    where TItem : class, new()
    where TPropertyDefinition : class
    where TShapeRepresentation : class
  {
    /// <summary>
    /// Only the keyword changes; both references are read and written by the property definition
    /// representation base mapper.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "SHAPE_DEFINITION_REPRESENTATION"
    };

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    /// <summary>
    /// Every item is written with this one keyword.
    /// </summary>
    protected override string GetSyntax(TItem inItem)
    {
      return syntaxes[0];
    }
  }
}
