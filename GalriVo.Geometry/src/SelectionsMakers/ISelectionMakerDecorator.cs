using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers
{
    /// <summary>
    /// Defines the interface for a selection maker decorator.
    /// </summary>
    /// <typeparam name="TSelectedObject">The type of the selected object.</typeparam>
    public interface ISelectionMakerDecorator<TSelectedObject> where TSelectedObject : class
    {
        /// <summary>
        /// Checks if the selection maker object can be created using the given hit.
        /// </summary>
        /// <param name="inHit">The hit.</param>
        /// <param name="inSelectedObject">The selected object.</param>
        bool CanCreateSelectionFromHit(Hit inHit, TSelectedObject inSelectedObject);
    }
}
