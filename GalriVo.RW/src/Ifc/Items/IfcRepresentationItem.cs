/*
 * Abstract root of geometric, topological and styled representation items; it has no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcRepresentationItem
    {
        protected IfcRepresentationItem()
        {
        }
    }
}
