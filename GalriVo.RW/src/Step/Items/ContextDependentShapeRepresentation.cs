/*
 * Links a shape representation relationship to the product definition shape it belongs to. Both
 * are held as generic references and start null until they are assigned.
 */
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Определяет отношения функций разрешения в виде контекста продукта.
    /// </summary>
    public class ContextDependentShapeRepresentation<TShapeRepresentationRelationship, TProductDefinitionShape> : NameAttributeSelect
        where TShapeRepresentationRelationship : class
        where TProductDefinitionShape : class
    {
        public TShapeRepresentationRelationship RepresentationRelation { get; set; }
        public TProductDefinitionShape RepresentedProductRelation { get; set; }
    }
}
