/*
 * Abstract base for placements such as the local placement; it has no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcObjectPlacement
    {
        protected IfcObjectPlacement()
        {
        }
    }
}
