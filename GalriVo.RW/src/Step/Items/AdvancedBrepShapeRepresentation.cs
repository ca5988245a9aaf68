namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// представление топологии.
    /// выступает в качестве корневого объекта представления.
    /// </summary>
    public class AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext>
        : AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext, RepresentationBase<TRepresentationItem>>
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
    }
    /// <summary>
    /// представление топологии.
    /// выступает в качестве корневого объекта представления.
    /// </summary>
    /// <typeparam name="TRepresentationItem"></typeparam>
    /// <typeparam name="TRepresentationContext"></typeparam>
    public class AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        : ShapeRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        where TRepresentationItem : class
        where TRepresentationContext : class
        where TRepresentationBase : class, new()
    {
    }
}
