/*
 * Closes the generic IFC representation over representation contexts and referenceable items.
 */
using GalriVo.RW.Ifc.Items;
using Reference = GalriVo.Base.Editables.Referenceable;

namespace GalriVo.RW.Geometry.Ifc.Items
{
    public class Representation : IfcRepresentation<IfcRepresentationContext, Reference>
    {
    }
}
