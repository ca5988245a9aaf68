/*
 * Closes the generic manifold mapper with RepresentationItem and RepresentationContext.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ManifoldSurfaceShapeRepresentationMapper
        : ManifoldSurfaceShapeRepresentationMapper<RepresentationItem, RepresentationContext>
    { }
}
