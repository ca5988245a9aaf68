/*
 * Representation context with an identifier and a type string, both null until assigned; geometric
 * contexts build on it.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcRepresentationContext
    {
        public string ContextIdentifier { get; set; }
        public string ContextType { get; set; }

        public IfcRepresentationContext()
        {
            this.ContextIdentifier = null;
            this.ContextType = null;
        }
    }
}
