/*
 * Abstract representation holding a context and a list of items, labeled by an identifier string
 * and a type string.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
        public abstract class IfcRepresentation<TIfcRepresentationContext, TIfcRepresentationItem>
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        public TIfcRepresentationContext ContextOfItems { get; set; }
        public string RepresentationIdentifier { get; set; }
        public string RepresentationType { get; set; }
        public List<TIfcRepresentationItem> Items { get; set; }

        public IfcRepresentation()
        {
            // The context starts unset, the identifier and type start empty rather than null, and
            // Items starts as an empty list, so items can be added at once.
            this.ContextOfItems = default(TIfcRepresentationContext);
            this.RepresentationIdentifier = string.Empty;
            this.RepresentationType = string.Empty;
            this.Items = new List<TIfcRepresentationItem>();
		}
    }
}
