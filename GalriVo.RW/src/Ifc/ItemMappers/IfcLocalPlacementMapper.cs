/*
 * A concrete placement mapper, still generic over the two referenced types, that maps them onto
 * the PlacementRelTo and RelativePlacement properties of the IfcLocalPlacement item. It has no
 * logic of its own.
 */
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public class IfcLocalPlacementMapper<TIfcObjectPlacement, TIfcAxis2Placement>
        : IfcLocalPlacementBaseMapper<Items.IfcLocalPlacement
                                     <TIfcObjectPlacement, TIfcAxis2Placement>, TIfcObjectPlacement, TIfcAxis2Placement>
        where TIfcObjectPlacement : class
        where TIfcAxis2Placement  : class
    {
        /// <summary>
        /// Setters and getters forward values unchanged, so whatever the binder casts is stored as
        /// is, and Write sees exactly the stored values.
        /// </summary>
        protected override void SetPlacementRelTo (Items.IfcLocalPlacement<TIfcObjectPlacement, TIfcAxis2Placement> inItem, TIfcObjectPlacement inPlacementRelTo)   => inItem.PlacementRelTo     = inPlacementRelTo;
        protected override void SetRelativePlacement (Items.IfcLocalPlacement<TIfcObjectPlacement, TIfcAxis2Placement> inItem, TIfcAxis2Placement inRelativePlacement) => inItem.RelativePlacement = inRelativePlacement;

        protected override TIfcObjectPlacement GetPlacementRelTo (Items.IfcLocalPlacement<TIfcObjectPlacement, TIfcAxis2Placement> inItem)   => inItem.PlacementRelTo;
        protected override TIfcAxis2Placement GetRelativePlacement (Items.IfcLocalPlacement<TIfcObjectPlacement, TIfcAxis2Placement> inItem) => inItem.RelativePlacement;
    }
}
