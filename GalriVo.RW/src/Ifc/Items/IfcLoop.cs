/*
 * Concrete topological item for a loop; adds no members to its base.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcLoop :
        IfcTopologicalRepresentationItem
    {
        public IfcLoop()
        {
        }

    }
}
