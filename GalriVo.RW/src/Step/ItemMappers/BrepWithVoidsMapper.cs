/*
 * Binds the brep-with-voids mapping to concrete item types, giving it plain property accessors for
 * the name, the outer closed shell and the list of oriented closed void shells.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;
    using System.Collections.Generic;

    internal class BrepWithVoidsMapper : BrepWithVoidsBaseMapper<BrepWithVoids<OrientedClosedShell, ClosedShell>, OrientedClosedShell, ClosedShell>
    {
        protected override void SetName(BrepWithVoids<OrientedClosedShell, ClosedShell> inItem, string inName)
        {
            inItem.Name = inName;
        }
        
        protected override void SetOuter(BrepWithVoids<OrientedClosedShell, ClosedShell> inItem, ClosedShell inOuter)
        {
            inItem.Outer = inOuter;
        }

        /// <summary>
        /// Stores the caller's list reference itself, so later SetVoid calls fill the very list
        /// this item holds.
        /// </summary>
        protected override void SetVoids(BrepWithVoids<OrientedClosedShell, ClosedShell> inItem, List<OrientedClosedShell> inVoids)
        {
            inItem.Voids = inVoids;
        }
        
        /// <summary>
        /// The index must be below the Count of the list set by SetVoids, or the assignment throws.
        /// </summary>
        protected override void SetVoid(BrepWithVoids<OrientedClosedShell, ClosedShell> inItem, int inIndix, OrientedClosedShell inVoid)
        {
            inItem.Voids[inIndix] = inVoid;
        }
        
        protected override string GetName(BrepWithVoids<OrientedClosedShell, ClosedShell> inItem)
        {
            return inItem.Name;
        }

        protected override ClosedShell GetOuter(BrepWithVoids<OrientedClosedShell, ClosedShell> inItem)
        {
            return inItem.Outer;
        }
        
        protected override List<OrientedClosedShell> GetVoids(BrepWithVoids<OrientedClosedShell, ClosedShell> inItem)
        {
            return inItem.Voids;
        }
    }
}
