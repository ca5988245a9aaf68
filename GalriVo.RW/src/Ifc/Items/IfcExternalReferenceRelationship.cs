/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcexternalreferenceresource/lexical/ifcexternalreferencerelationship.htm"/>
    public class IfcExternalReferenceRelationship : IfcExternalReference
    {
        /// <summary>
        /// The reference held by this object to an external entity.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcexternalreferenceresource/lexical/ifcexternalreferencerelationship.htm#RelatingReference"/>
        public IfcExternalReference RelatingReference { get; set; }


        /// <summary>
        /// The resource object or resource object definition, that are identified as empowered by the relating external reference.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcexternalreferenceresource/lexical/ifcexternalreferencerelationship.htm#RelatedResourceObjects"/>
        public List<IfcResourceObjectSelect> RelatedResourceObjects { get; set; }


        /// <summary>
        /// Both references start null. RelatedResourceObjects is not an empty list, so check for
        /// null before enumerating it.
        /// </summary>
        public IfcExternalReferenceRelationship()
        {
            this.RelatingReference = null;
            this.RelatedResourceObjects = null;
        }
    }
}
