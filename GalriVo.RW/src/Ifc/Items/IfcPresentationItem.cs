/*
 * Abstract base for presentation items such as surface style shading; it has no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcPresentationItem
    {
        protected IfcPresentationItem()
        {
        }
    }
}
