/*
 * Context subclass for a project library; adds no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcProjectLibrary :
        IfcContext
    {
        public IfcProjectLibrary() 
        {
        }
    }
}
