/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcfacebound.htm"/>
    public class IfcFaceBound<TIfcLoop> : IfcTopologicalRepresentationItem
        where TIfcLoop : class
    {
        /// <summary>
        /// The loop closed path defining the topological boundary.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcfacebound.htm#Bound"/>
        public TIfcLoop Bound { get; set; }


        /// <summary>
        /// Orientation. Set to false if the direction of the loop is reversed when seen as the face boundary.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcfacebound.htm#Orientation"/>
        public bool Orientation { get; set; }


        /// <summary>
        /// Bound starts null because the class constraint makes default null.
        /// </summary>
        public IfcFaceBound()
        {
            this.Bound = default(TIfcLoop);
            // True by default, meaning the loop is used in its stored direction. False reverses
            // it.
            this.Orientation = true;
        }
    }
}
