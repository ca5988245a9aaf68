/*
 * Adds no members and inherits the root mapper's attribute reading and writing unchanged.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcObjectDefinitionBaseMapper<TItem, TIfcOwnerHistory> : IfcRootBaseMapper<TItem, TIfcOwnerHistory> where TItem : class, new() where TIfcOwnerHistory : class
    {
    }
}
