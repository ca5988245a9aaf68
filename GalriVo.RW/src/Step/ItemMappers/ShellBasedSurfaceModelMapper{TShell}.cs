/*
 * Connects the surface model base mapper to ShellBasedSurfaceModel items, keeping the name and the
 * shell list in the item's Name and SbsmBoundary properties.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public class ShellBasedSurfaceModelMapper<TShell>
        : ShellBasedSurfaceModelBaseMapper<ShellBasedSurfaceModel<TShell>, TShell>
        where TShell : class
    {
        #region Protected Methods

        protected override void SetName(ShellBasedSurfaceModel<TShell> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetSbsmBoundaryList(ShellBasedSurfaceModel<TShell> inItem, List<TShell> inSbsmBoundaryList)
        {
            inItem.SbsmBoundary = inSbsmBoundaryList;
        }
        /// <summary>
        /// Fills one slot of the list installed by SetSbsmBoundaryList. The base Read installs that
        /// list, created for the entry count, before registering any callback, so indexes run from
        /// 0 to count minus one.
        /// </summary>
        protected override void SetSbsmBoundary(ShellBasedSurfaceModel<TShell> inItem, int inIndix, TShell inSbsmBoundary)
        {
            inItem.SbsmBoundary[inIndix] = inSbsmBoundary;
        }

        protected override string GetName(ShellBasedSurfaceModel<TShell> inItem)
        {
            return inItem.Name;
        }

        protected override List<TShell> GetSbsmBoundaryList(ShellBasedSurfaceModel<TShell> inItem)
        {
            return inItem.SbsmBoundary;
        }

        #endregion Protected Methods
    }
}
