/*
 * Supplies concrete mappers for context-dependent shape representations by implementing the base
 * mapper's four hooks as plain property access on ContextDependentShapeRepresentation. Two thin
 * subclasses fix the type arguments. One uses the default RepresentationItem and
 * RepresentationContext types, and the other lets callers pick the representation item type; both
 * use ProductDefinitionShape.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Internal default that adds no members; all behavior comes from the two-parameter class
    /// below.
    /// </summary>
    internal class ContextDependentShapeRepresentationMapper : ContextDependentShapeRepresentationMapper<ShapeRepresentationRelationship<ShapeRepresentation<RepresentationItem, RepresentationContext>>, ProductDefinitionShape>
    {
    }

    /// <summary>
    /// Public variant that changes only the representation item type, while the context stays
    /// RepresentationContext.
    /// </summary>
    public class ContextDependentShapeRepresentationMapper<TRepresentationItem> : ContextDependentShapeRepresentationMapper<ShapeRepresentationRelationship<ShapeRepresentation<TRepresentationItem, RepresentationContext>>, ProductDefinitionShape>
        where TRepresentationItem : class
    {
    }

    /// <summary>
    /// Binds TItem to ContextDependentShapeRepresentation over the same two reference types. The
    /// hooks therefore read and write its RepresentationRelation and RepresentedProductRelation
    /// properties directly, without conversion.
    /// </summary>
    public class ContextDependentShapeRepresentationMapper<TShapeRepresentationRelationship, TProductDefinitionShape> : ContextDependentShapeRepresentationBaseMapper<ContextDependentShapeRepresentation<TShapeRepresentationRelationship, TProductDefinitionShape>, TShapeRepresentationRelationship, TProductDefinitionShape>
        where TShapeRepresentationRelationship : class
        where TProductDefinitionShape : class
    {
        protected override void SetRepresentationRelation(ContextDependentShapeRepresentation<TShapeRepresentationRelationship, TProductDefinitionShape> inItem, TShapeRepresentationRelationship inRepresentationRelation)
        {
            inItem.RepresentationRelation = inRepresentationRelation;
        }

        protected override void SetRepresentedProductRelation(ContextDependentShapeRepresentation<TShapeRepresentationRelationship, TProductDefinitionShape> inItem, TProductDefinitionShape inRepresentedProductRelation)
        {
            inItem.RepresentedProductRelation = inRepresentedProductRelation;
        }

        protected override TShapeRepresentationRelationship GetRepresentationRelation(ContextDependentShapeRepresentation<TShapeRepresentationRelationship, TProductDefinitionShape> inItem)
        {
            return inItem.RepresentationRelation;
        }

        protected override TProductDefinitionShape GetRepresentedProductRelation(ContextDependentShapeRepresentation<TShapeRepresentationRelationship, TProductDefinitionShape> inItem)
        {
            return inItem.RepresentedProductRelation;
        }
    }
}
