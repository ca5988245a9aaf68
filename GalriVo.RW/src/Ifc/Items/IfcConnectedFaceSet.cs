/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcconnectedfaceset.htm"/>
    public class IfcConnectedFaceSet<TIfcFace> : IfcTopologicalRepresentationItem
        where TIfcFace : class
    {
        /// <summary>
        /// The faces which are connected to the face set (aggregated via the inverse attribute CfsFaces).
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcconnectedfaceset.htm#CfsFaces"/>
        public List<TIfcFace> CfsFaces { get; set; }


        public IfcConnectedFaceSet()
        {
            // The initial capacity of 10 only reserves space. The list starts with Count 0.
            this.CfsFaces = new List<TIfcFace>(10);
        }
    }
}
