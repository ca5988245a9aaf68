namespace GalriVo.RW.Step.Items
{
    /// <summary>
    ///  представление формы, которые могут быть заключены с ограниченным доменом.
    /// </summary>
    public class GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext>
        : GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext, RepresentationBase<TRepresentationItem>>
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
    }
    /// <summary>
    ///  представление формы, которые могут быть заключены с ограниченным доменом.
    /// </summary>
    /// <typeparam name="TRepresentationItem"></typeparam>
    /// <typeparam name="TRepresentationContext"></typeparam>
    public class GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        : ShapeRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        where TRepresentationItem : class
        where TRepresentationContext : class
        where TRepresentationBase : class, new()
    {
    }
}
