/*
 * Property definition representation meant for shape representations; it adds no members.
 */
namespace GalriVo.RW.Step.Items
{
    public class ShapeDefinitionRepresentation<TPropertyDefinition, TShapeRepresentation> : PropertyDefinitionRepresentation<TPropertyDefinition, TShapeRepresentation>
        where TPropertyDefinition : class
        where TShapeRepresentation : class
    {
    }
}
