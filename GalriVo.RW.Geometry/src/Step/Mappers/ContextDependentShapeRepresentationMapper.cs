/*
 * Binds the generic context-dependent shape representation mapper to this layer's shape
 * representation relationship and ProductDefinitionShape types, adding no behaviour.
 */
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using ProductDefinitionShape = GalriVo.RW.Geometry.Step.Items.ProductDefinitionShape;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class ContextDependentShapeRepresentationMapper :
        RW.Step.ItemMappers.ContextDependentShapeRepresentationMapper
            <ShapeRepresentationRelationship<ShapeRepresentation>, ProductDefinitionShape>
    {
    }
}
