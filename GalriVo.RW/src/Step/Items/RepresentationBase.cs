using System.Collections.Generic;
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// базовый тип для других типов.
    /// Коллекция RepresentationItem.
    /// </summary>
    /// <typeparam name="TRepresentationItem"></typeparam>
    public class RepresentationBase<TRepresentationItem> where TRepresentationItem : class
    {
        /// <summary>
        /// Defaults to empty, never null unless set so.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Starts as an empty list with capacity 2, so Add works without first creating the list.
        /// </summary>
        public List<TRepresentationItem> Items { get; set; } = new(2);
    }
}
