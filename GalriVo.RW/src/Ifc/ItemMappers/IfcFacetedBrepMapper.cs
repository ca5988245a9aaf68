/*
 * Gives the faceted-brep mapper concrete storage through the Outer property, and uses a
 * non-generic class to fix the shell type.
 */
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Fixes the shell as a closed shell of faces whose bounds hold IfcLoop, so the mapper can be
    /// used without type arguments.
    /// </summary>
    class IfcFacetedBrepMapper : IfcFacetedBrepMapper<IfcClosedShell<IfcFace<IfcFaceBound<IfcLoop>>>>
    {

    }

    public class IfcFacetedBrepMapper<TIfcClosedShell>
        : IfcFacetedBrepBaseMapper<IfcFacetedBrep<TIfcClosedShell>, TIfcClosedShell>
        where TIfcClosedShell : class
    {
        protected override void SetOuter(IfcFacetedBrep<TIfcClosedShell> inItem, TIfcClosedShell inOuter)
        {
            inItem.Outer = inOuter;
        }

        protected override TIfcClosedShell GetOuter(IfcFacetedBrep<TIfcClosedShell> inItem)
        {
            return inItem.Outer;
        }
    }
}
