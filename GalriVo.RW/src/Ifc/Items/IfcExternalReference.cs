/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using System;

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcexternalreferenceresource/lexical/ifcexternalreference.htm"/>
    public abstract class IfcExternalReference : IfcResourceObjectSelect
	{
        /// <summary>
        /// Provides assistance in locating the external source; e.g.: location within a directory structure or a networked storage device.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcexternalreferenceresource/lexical/ifcexternalreference.htm#Location"/>
        public Uri Location { get; set; }


        /// <summary>
        /// Provides a means of identifying the external source.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcexternalreferenceresource/lexical/ifcexternalreference.htm#Identification"/>
        public string Identification { get; set; }


        /// <summary>
        /// A human-interpretable identifier of the referenced item, as used typically on the external source's filing system.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcexternalreferenceresource/lexical/ifcexternalreference.htm#Name"/>
        public string Name { get; set; }
        
		
		/// <summary>
		/// All three attributes start null, and each is optional until it is set.
		/// </summary>
		protected IfcExternalReference()
		{
            // A null Uri means no location was given.
            this.Location = null;
            this.Identification = null;
            this.Name = null;
        }
    }
}
