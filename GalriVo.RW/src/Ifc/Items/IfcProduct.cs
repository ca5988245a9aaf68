/*
 * Object that adds a placement and a representation, each typed by a type argument so callers pick
 * the concrete placement and representation classes; both start unset.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcProduct<TIfcObjectPlacement, TIfcProductRepresentation> :
        IfcObject
        where TIfcObjectPlacement : class
        where TIfcProductRepresentation : class
    {
        public TIfcObjectPlacement ObjectPlacement { get; set; }
        public TIfcProductRepresentation Representation { get; set; }

        public IfcProduct()
        {
            this.ObjectPlacement = default(TIfcObjectPlacement);
            this.Representation = default(TIfcProductRepresentation);
        }
    }
}
