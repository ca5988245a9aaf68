/*
 * Holds an organization's identification, name, description, roles and addresses. Name starts
 * empty; the rest, including both lists, start null, so the lists must be created before adding.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcOrganization :
        IfcResourceObjectSelect
    {
        public string Identification { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<IfcActorRole> Roles { get; set; }
        public List<IfcAddress> Addresses { get; set; }

        public IfcOrganization()
        {
            this.Identification = null;
            this.Name = string.Empty;
            this.Description = null;
            this.Roles = null;
            this.Addresses = null;
        }
    }
}
