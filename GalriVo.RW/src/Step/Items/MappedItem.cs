namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Определяет отображение и дополнит его информацией, необходимой для определения преобразования RepresentationItem
    /// в элемент второго представления.
    /// </summary>
    /// <typeparam name="TRepresentationItem"></typeparam>
    /// <typeparam name="TRepresentation"></typeparam>
    public class MappedItem<TRepresentationItem, TRepresentation> : RepresentationItem
        where TRepresentationItem : class
        where TRepresentation : class
    {
        /// <summary>
        /// Определяет отображение из одного представления формы в другое.
        /// Определяет исходный объект для разметки RepresentationItem.
        /// </summary>
        public RepresentationMap<TRepresentationItem, TRepresentation> RepresentationMap { get; set; } = null;
        /// <summary>
        /// Определяет целевой объект для отображения исходного объекта, определенного в RepresentationMap.
        /// </summary>
        public TRepresentationItem MappingTarget { get; set; } = null;
    }
}
