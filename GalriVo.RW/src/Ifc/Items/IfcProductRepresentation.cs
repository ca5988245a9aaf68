/*
 * Abstract container of a product's representations with an optional name and description; all
 * three members start null, including the Representations list, which must be created before use.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcProductRepresentation<TRepresentation>
        where TRepresentation : class
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<TRepresentation> Representations { get; set; }

        protected IfcProductRepresentation()
        {
            this.Name = null;
            this.Description = null;
            this.Representations = null;
        }
    }
}
