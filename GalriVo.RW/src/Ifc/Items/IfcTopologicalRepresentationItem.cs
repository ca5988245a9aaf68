/*
 * Abstract base of topological items such as loops; adds no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcTopologicalRepresentationItem :
        IfcRepresentationItem
    {
        protected IfcTopologicalRepresentationItem()
        {
        }
    }
}
