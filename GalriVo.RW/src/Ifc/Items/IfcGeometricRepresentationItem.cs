/*
 * Abstract base for geometric representation items; adds no members of its own.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcGeometricRepresentationItem:
        IfcRepresentationItem
    {
        protected IfcGeometricRepresentationItem()
        {
        }
    }
}
