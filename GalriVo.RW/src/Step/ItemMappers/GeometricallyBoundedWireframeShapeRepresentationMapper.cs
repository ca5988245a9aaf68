/*
 * Closes both type parameters with RepresentationItem and RepresentationContext for the common
 * case.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class GeometricallyBoundedWireframeShapeRepresentationMapper
        : GeometricallyBoundedWireframeShapeRepresentationMapper<RepresentationItem, RepresentationContext>
    { }
}
