/*
 * Abstract geometric item that is the base of solid breps; it has no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcSolidModel :
        IfcGeometricRepresentationItem
    {
        protected IfcSolidModel()
        {
        }
    }
}
