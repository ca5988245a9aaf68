/*
 * Places an object relative to another placement: PlacementRelTo names the placement it is
 * relative to, RelativePlacement gives the axis placement within it, and both start unset.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcLocalPlacement<TIfcObjectPlacement, TIfcAxis2Placement> :
        IfcObjectPlacement
        where TIfcObjectPlacement : class
        where TIfcAxis2Placement : class
    {
        public TIfcObjectPlacement PlacementRelTo { get; set; }
        public TIfcAxis2Placement RelativePlacement { get; set; }

        public IfcLocalPlacement()
        {
            this.PlacementRelTo = default(TIfcObjectPlacement);
            this.RelativePlacement = default(TIfcAxis2Placement);
        }
    }
}
