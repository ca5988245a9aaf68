namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// предусматривает общий механизм для выражения информации о геометрии и топологии, а также связанного компонента представления в других показаниях, используемых в проектировании
    /// и производство механических объектов. Формы представлений механического представления, которые содержат MechanicalDesignGeometricPresentationRepresentationItems.
    /// Объект Context этого типа содержит один или несколько представлений формы, которые описывают только компоненты, которые будут представлены. Нет информации о месте расположения объектов и глобальных ориентациях.
    /// </summary>
    public class MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext>
        : MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext, RepresentationBase<TRepresentationItem>>
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
    }
    /// <summary>
    /// предусматривает общий механизм для выражения информации о геометрии и топологии, а также связанного компонента представления в других показаниях, используемых в проектировании
    /// и производство механических объектов. Формы представлений механического представления, которые содержат MechanicalDesignGeometricPresentationRepresentationItems.
    /// Объект Context этого типа содержит один или несколько представлений формы, которые описывают только компоненты, которые будут представлены. Нет информации о месте расположения объектов и глобальных ориентациях.
    /// </summary>
    /// <typeparam name="TRepresentationItem"></typeparam>
    /// <typeparam name="TRepresentationContext"></typeparam>
    public class MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        : Representation<TRepresentationItem, TRepresentationContext, TRepresentationBase>, DateAndTimeItem
        where TRepresentationItem : class
        where TRepresentationContext : class
        where TRepresentationBase : class, new()
    {
    }
}
