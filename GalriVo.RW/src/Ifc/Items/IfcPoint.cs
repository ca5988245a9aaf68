/*
 * Abstract base for geometric point items; it adds no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcPoint :
        IfcGeometricRepresentationItem
    {
        protected IfcPoint()
        {
        }
    }
}
