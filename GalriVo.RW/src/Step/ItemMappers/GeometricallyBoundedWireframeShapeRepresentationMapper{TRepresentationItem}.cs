/*
 * Lets callers pick the item type while the context type stays fixed to RepresentationContext.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public class GeometricallyBoundedWireframeShapeRepresentationMapper<TRepresentationItem>
        : GeometricallyBoundedWireframeShapeRepresentationMapper<TRepresentationItem, RepresentationContext>
        where TRepresentationItem : class
    { }
}
