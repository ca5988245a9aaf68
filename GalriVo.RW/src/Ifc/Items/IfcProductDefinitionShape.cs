/*
 * Concrete product representation for shapes; adds nothing to its base.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcProductDefinitionShape<TRepresentation> :
        IfcProductRepresentation<TRepresentation>
        where TRepresentation : class
    {
        public IfcProductDefinitionShape()
        {
        }
    }
}
