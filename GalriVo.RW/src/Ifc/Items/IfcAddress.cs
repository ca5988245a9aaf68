/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcactorresource/lexical/ifcaddress.htm"/>
	public abstract class IfcAddress
    {
        /// <summary>
        /// Description of the purpose applicable for this address. Note that the PURPOSE is only applicable for an address of type postal or an address of type telecom, indicated by the objectified relationship OfAddress for an IfcOrganization or IfcPersonOrganization. For the use of user defined purposes, the observation given for IfcEnum_CommonEnums applies.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcactorresource/lexical/ifcaddress.htm#Purpose"/>
        public IfcAddressTypeEnum? Purpose { get; set; }


        /// <summary>
        /// Free format description of the address to which the associated person resides. Only applicable for purpose OFFICE or postal address type, or observe local regulations.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcactorresource/lexical/ifcaddress.htm#Description"/>
        public string Description { get; set; }


        /// <summary>
        /// Free format text which may also be used, when purpose is set as USERDEFINED.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcactorresource/lexical/ifcaddress.htm#UserDefinedPurpose"/>
        public string UserDefinedPurpose { get; set; }


        /// <summary>
        /// Purpose is nullable, and null means no purpose was given.
        /// </summary>
        protected IfcAddress()
        {
            this.Purpose = null;
            // Both text fields start as empty strings rather than null, unlike most items here, so
            // a test for null will not detect an unset value on a new instance.
            this.Description = string.Empty;
            this.UserDefinedPurpose = string.Empty;
        }
    }
}
