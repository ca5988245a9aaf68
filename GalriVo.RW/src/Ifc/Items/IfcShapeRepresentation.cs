/*
 * Concrete shape model that passes both type arguments through to its base and adds no members.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcShapeRepresentation<TIfcRepresentationContext, TIfcRepresentationItem> :
        IfcShapeModel<TIfcRepresentationContext, TIfcRepresentationItem>
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        public IfcShapeRepresentation()
        {
        }
    }
}
