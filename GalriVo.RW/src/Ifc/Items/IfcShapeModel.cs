/*
 * Representation subclass adding no members; base of shape and topology representations with the
 * same type arguments.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcShapeModel<TIfcRepresentationContext, TIfcRepresentationItem>:
        IfcRepresentation<TIfcRepresentationContext, TIfcRepresentationItem>
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        public IfcShapeModel()
        {
        }
    }
}
