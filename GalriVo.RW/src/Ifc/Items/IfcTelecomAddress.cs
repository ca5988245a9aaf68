/*
 * Telecom address with telephone, fax and pager numbers, email addresses, a home page and
 * messaging ids.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public class IfcTelecomAddress :
        IfcAddress
    {
        public List<string> TelephoneNumbers { get; set; }
        public List<string> FacsimileNumbers { get; set; }
        public string PagerNumber { get; set; }
        public List<string> ElectronicMailAddresses { get; set; }
        public Uri WWWHomePageURL { get; set; }
        public List<Uri> MessagingIDs { get; set; }

        public IfcTelecomAddress()
        {
            // Each list starts empty and PagerNumber starts empty, but WWWHomePageURL starts null,
            // so only the home page needs a null check before use.
            this.TelephoneNumbers = new List<string>();
            this.FacsimileNumbers = new List<string>();
            this.PagerNumber = string.Empty;
            this.ElectronicMailAddresses = new List<string>();
            this.WWWHomePageURL = null;
            this.MessagingIDs = new List<Uri>();
        }
    }
}
