namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Представление, которое определяет часть представления другой сущности.
    /// </summary>
    public class DefinitionalRepresentation<TRepresentationItem, TRepresentationContext>
        : DefinitionalRepresentation<TRepresentationItem, TRepresentationContext, RepresentationBase<TRepresentationItem>>
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
    }
    /// <summary>
    /// определение представления, которое задает часть представления другого объекта.
    /// </summary>
    /// <typeparam name="TRepresentationItem"></typeparam>
    /// <typeparam name="TRepresentationContext"></typeparam>
    public class DefinitionalRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        : Representation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        where TRepresentationItem : class
        where TRepresentationContext : class
        where TRepresentationBase : class, new()
    {
    }
}
