namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Связывает два представления формы.
    /// </summary>
    /// <typeparam name="TRepresentationItem"></typeparam>
    /// <typeparam name="TRepresentation"></typeparam>
    public class RepresentationMap<TRepresentationItem, TRepresentation>
        where TRepresentationItem : class
        where TRepresentation : class
    {
        /// <summary>
        /// Иерархическая структура внутреннего компонента RepresentationItem.
        /// Он может быть дополнен только RepresentationContext, где RepresentationMap используется. 
        /// Внутренний компонент считается принадлежащим к RepresentationItem.
        /// </summary>
        public TRepresentationItem MappingOrigin { get; set; } = null;
        /// <summary>
        /// Выбор до составного представления, которое может быть применено (отображено) в RepresentationItem.
        /// </summary>
        public TRepresentation MappedRepresentation { get; set; } = null;
    }
}
