/*
 * Concrete shape model for topology that passes both type arguments to its base and adds no
 * members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcTopologyRepresentation<TIfcRepresentationContext, TIfcRepresentationItem> :
        IfcShapeModel<TIfcRepresentationContext, TIfcRepresentationItem>
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        public IfcTopologyRepresentation()
        {
        }
    }
}
