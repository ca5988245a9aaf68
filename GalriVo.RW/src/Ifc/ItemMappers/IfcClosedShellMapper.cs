/*
 * Supplies the closed-shell item type to the base mapper in two forms. One is generic over the
 * face type, and the other is non-generic, fixed to the nested face, bound and loop item types.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using Items = GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    internal class IfcClosedShellMapper : IfcClosedShellMapper
                                          <Items.IfcFace<Items.IfcFaceBound<Items.IfcLoop>>>
    {
    }


    public class IfcClosedShellMapper <TIfcFace> : IfcClosedShellBaseMapper
                                           < Items.IfcClosedShell<TIfcFace>,
                                             TIfcFace >
        where TIfcFace : class
    {
        protected override void SetCfsFaces (Items.IfcClosedShell<TIfcFace> inItem, List<TIfcFace> inCfsFaces) => inItem.CfsFaces = inCfsFaces;
        /// <summary>
        /// Writes into an existing slot, so the list set through SetCfsFaces must already have an
        /// entry at inIndix.
        /// </summary>
        protected override void SetCfsFace (Items.IfcClosedShell<TIfcFace> inItem, int inIndix, TIfcFace inCfsFace) => inItem.CfsFaces[inIndix] = inCfsFace;

        protected override List<TIfcFace> GetCfsFaces (Items.IfcClosedShell<TIfcFace> inItem) => inItem.CfsFaces;
    }
}
