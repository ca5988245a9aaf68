using GalriVo.Base.Commands;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers
{
    /// <summary>
    /// This delegate will be used when a selection needs to be created from a hit.
    /// </summary>
    /// <typeparam name="TSelectedObject">The type of the selection.</typeparam>
    /// <param name="inCommandContext">The command context.</param>
    /// <param name="inHit">The hit.</param>
    /// <param name="inSelectedObject">The object to tweak.</param>
    public delegate bool CreateSelectionFromHitWithContextDelegate<in TSelectedObject>(ICommandContext inCommandContext, Hit inHit, TSelectedObject inSelectedObject);
}
