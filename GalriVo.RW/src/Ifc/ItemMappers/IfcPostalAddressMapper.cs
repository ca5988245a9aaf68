/*
 * Stores every postal-address attribute in the property of IfcPostalAddress with the same name,
 * and fixes the address purpose type as IfcAddressTypeEnum. The purpose, description and
 * user-defined purpose accessors serve the inherited address mapper; the rest serve the
 * postal-address mapper. Each setter is a plain assignment, and each getter returns the property.
 */
using System.Collections.Generic;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    class IfcPostalAddressMapper
        : IfcPostalAddressBaseMapper<IfcPostalAddress, IfcAddressTypeEnum>
    {
        /// <summary>
        /// The purpose arrives as a nullable enum and is stored as it is, so null stays null and
        /// does not become the enum's default value.
        /// </summary>
        protected override void SetPurpose(IfcPostalAddress inItem, IfcAddressTypeEnum? inPurpose)
        {
            inItem.Purpose = inPurpose;
        }
        protected override void SetDescription(IfcPostalAddress inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }
        protected override void SetUserDefinedPurpose(IfcPostalAddress inItem, string inUserDefinedPurpose)
        {
            inItem.UserDefinedPurpose = inUserDefinedPurpose;
        }
        protected override void SetInternalLocation(IfcPostalAddress inItem, string inInternalLocation)
        {
            inItem.InternalLocation = inInternalLocation;
        }
        /// <summary>
        /// Receives the result of the optional string-list read, the only list among the
        /// postal-address setters.
        /// </summary>
        protected override void SetAddressLines(IfcPostalAddress inItem, List<string> inAddressLines)
        {
            inItem.AddressLines = inAddressLines;
        }
        protected override void SetPostalBox(IfcPostalAddress inItem, string inPostalBox)
        {
            inItem.PostalBox = inPostalBox;
        }
        protected override void SetTown(IfcPostalAddress inItem, string inTown)
        {
            inItem.Town = inTown;
        }
        protected override void SetRegion(IfcPostalAddress inItem, string inRegion)
        {
            inItem.Region = inRegion;
        }
        protected override void SetPostalCode(IfcPostalAddress inItem, string inPostalCode)
        {
            inItem.PostalCode = inPostalCode;
        }
        protected override void SetCountry(IfcPostalAddress inItem, string inCountry)
        {
            inItem.Country = inCountry;
        }

        /// <summary>
        /// These three getters override the address mapper's abstract ones; the getters from
        /// internal location onward feed the postal-address Write.
        /// </summary>
        protected override IfcAddressTypeEnum? GetPurpose(IfcPostalAddress inItem)
        {
            return inItem.Purpose;
        }
        protected override string GetDescription(IfcPostalAddress inItem)
        {
            return inItem.Description;
        }
        protected override string GetUserDefinedPurpose(IfcPostalAddress inItem)
        {
            return inItem.UserDefinedPurpose;
        }
        protected override string GetInternalLocation(IfcPostalAddress inItem)
        {
            return inItem.InternalLocation;
        }
        protected override List<string> GetAddressLines(IfcPostalAddress inItem)
        {
            return inItem.AddressLines;
        }
        protected override string GetPostalBox(IfcPostalAddress inItem)
        {
            return inItem.PostalBox;
        }
        protected override string GetTown(IfcPostalAddress inItem)
        {
            return inItem.Town;
        }
        protected override string GetRegion(IfcPostalAddress inItem)
        {
            return inItem.Region;
        }
        protected override string GetPostalCode(IfcPostalAddress inItem)
        {
            return inItem.PostalCode;
        }
        protected override string GetCountry(IfcPostalAddress inItem)
        {
            return inItem.Country;
        }
    }
}
