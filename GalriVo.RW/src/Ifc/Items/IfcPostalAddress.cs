/*
 * Postal address with an internal location, address lines, postal box, town, region, postal code
 * and country.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcPostalAddress :
        IfcAddress
    {
        public string InternalLocation { get; set; }
        public List<string> AddressLines { get; set; }
        public string PostalBox { get; set; }
        public string Town { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }

        public IfcPostalAddress()
        {
            // Each string starts empty and AddressLines starts as an empty list, so a new address
            // has no null members and lines can be appended directly.
            this.InternalLocation = string.Empty;
            this.AddressLines = new List<string>();
            this.PostalBox = string.Empty;
            this.Town = string.Empty;
            this.Region = string.Empty;
            this.PostalCode = string.Empty;
            this.Country = string.Empty;
        }
    }
}
