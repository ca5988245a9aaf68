/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifccontrolextension/lexical/ifcactorrole.htm"/>
    public sealed class IfcActorRole : IfcResourceObjectSelect
	{
        /// <summary>
        /// Role of the associated party, as defined by the enumeration.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifccontrolextension/lexical/ifcactorrole.htm#Role"/>
        public IfcRoleEnum Role { get; set; }


        /// <summary>
        /// List of user defined roles, in case Role is set to USERDEFINED.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifccontrolextension/lexical/ifcactorrole.htm#UserDefinedRole"/>
        public string UserDefinedRole { get; set; }


        /// <summary>
        /// Description of the role being played.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifccontrolextension/lexical/ifcactorrole.htm#Description"/>
        public string Description { get; set; }
        
		
        /// <summary>
        /// Role starts as SUPPLIER even when the file supplies none, so a new instance is never
        /// without a role.
        /// </summary>
        public IfcActorRole()
		{
			this.Role = IfcRoleEnum.SUPPLIER;
            // Optional text stays null until it is set.
            this.UserDefinedRole = null;
            this.Description = null;
        }
	}
}
