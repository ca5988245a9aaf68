/*
 * Context subclass for a project; adds no members to IfcContext.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcProject :
        IfcContext
    {
        public IfcProject()
        {
        }
    }
}
