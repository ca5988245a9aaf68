/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcface.htm"/>
    public class IfcFace<TIfcFaceBound> : IfcTopologicalRepresentationItem
        where TIfcFaceBound : class
    {
        /// <summary>
        /// The list of loops that defines the topological bounds of the face.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcface.htm#Bounds"/>
        public List<TIfcFaceBound> Bounds { get; set; }


        /// <summary>
        /// Starts as an empty list that is never null, so items can be added directly.
        /// </summary>
        public IfcFace()
        {
            this.Bounds = new List<TIfcFaceBound>();
        }
    }
}
