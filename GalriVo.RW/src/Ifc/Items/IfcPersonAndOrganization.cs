/*
 * Links one person to one organization with optional roles; all three members start null, so none
 * is present until assigned.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcPersonAndOrganization
    {
        public IfcPerson ThePerson { get; set; }
        public IfcOrganization TheOrganization { get; set; }
        public List<IfcActorRole> Roles { get; set; }

        public IfcPersonAndOrganization()
        {
            this.ThePerson = null;
            this.TheOrganization = null;
            this.Roles = null;
        }
    }
}
