/*
 * Abstract subclass of IfcRoot that adds no members of its own.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcObjectDefinition
        :
        IfcRoot
    {
        protected IfcObjectDefinition()
        {
        }
    }
}
