/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcfaceouterbound.htm"/>
    public class IfcFaceOuterBound<TIfcLoop> : IfcFaceBound<TIfcLoop>
        where TIfcLoop : class
    {
        /// <summary>
        /// Adds nothing to the face bound, so a new outer bound starts with a null Bound and
        /// Orientation true; only the type tells it apart from an ordinary bound.
        /// </summary>
        public IfcFaceOuterBound()
        { }
    }
}
