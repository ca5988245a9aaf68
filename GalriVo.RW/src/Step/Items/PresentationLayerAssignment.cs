using System.Collections.Generic;
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// определяет присвоение комментариев объекта для предметного представления типа по имени. Он устанавливает отношение,
    /// если любой из таких объектов, определен без контекста ссылки присвоения слоя, можно было бы назвать включенный
    /// слоем.
    /// </summary>
    /// <typeparam name="TLayeredItem"></typeparam>
    public class PresentationLayerAssignment<TLayeredItem> : InvisibleItem
        where TLayeredItem : class
    {
        /// <summary>
        /// присвоено имя. является допустимой меткой для представления присвоения слоя.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Пояснительный текст для направления пользователя в уместности комментариев.
        /// </summary>
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// список строк форм выбора.
        /// </summary>
        public List<TLayeredItem> AssignedItems { get; set; } = null;
    }
}
