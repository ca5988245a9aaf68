using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers
{
    /// <summary>
    /// This delegate will be used when a selection needs to be created from a hit.
    /// </summary>
    /// <typeparam name="TSelection">The type of the selection.</typeparam>
    /// <param name="inHit">The hit.</param>
    /// <param name="inSelection">The selection to tweak.</param>
    public delegate bool CreateSelectionFromHitDelegate<in TSelection>(Hit inHit, TSelection inSelection) where TSelection : ISelection3D;
}
