/*
 * Holds a person's identification, family and given names, middle names, prefix and suffix titles,
 * roles and addresses.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcPerson :
        IfcResourceObjectSelect
    {
        public string Identification { get; set; }
        public string FamilyName { get; set; }
        public string GivenName { get; set; }
        public List<string> MiddleNames { get; set; }
        public List<string> PrefixTitles { get; set; }
        public List<string> SuffixTitles { get; set; }
        public List<IfcActorRole> Roles { get; set; }
        public List<IfcAddress> Addresses { get; set; }

        public IfcPerson()
        {
            // Unlike IfcOrganization, each string here starts empty and each list starts as a new
            // empty list, so a fresh person can be filled in without null checks.
            this.Identification = string.Empty;
            this.FamilyName = string.Empty;
            this.GivenName = string.Empty;
            this.MiddleNames = new List<string>();
            this.PrefixTitles = new List<string>();
            this.SuffixTitles = new List<string>();
            this.Roles = new List<IfcActorRole>();
            this.Addresses = new List<IfcAddress>();
        }
    }
}
