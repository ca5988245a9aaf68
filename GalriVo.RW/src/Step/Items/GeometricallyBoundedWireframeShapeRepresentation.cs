/*
 * Two generic forms of one representation: the two-argument class fixes the third type argument to
 * RepresentationBase<TRepresentationItem>, so callers naming only item and context types still get
 * the full ShapeRepresentation. Neither class adds members.
 */
namespace GalriVo.RW.Step.Items
{
    public class GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> :
        GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext, RepresentationBase<TRepresentationItem>>
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
    }

    public class GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase> : ShapeRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        where TRepresentationItem : class
        where TRepresentationContext : class
        where TRepresentationBase : class, new()
    {
    }
}
