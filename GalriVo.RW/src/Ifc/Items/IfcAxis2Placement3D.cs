/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometryresource/lexical/ifcaxis2placement3d.htm"/>
    public class IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint> : IfcPlacement<TIfcCartesianPoint>, IfcAxis2Placement
        where TIfcDirection : class
        where TIfcCartesianPoint : class
    {
        /// <summary>
        /// If values are provided, they are the direction ratios of a unit vector defining the direction of the z axis.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometryresource/lexical/ifcaxis2placement3d.htm#Axis"/>
        public TIfcDirection Axis { get; set; }


        /// <summary>
        /// If values are provided, they are the direction ratios of a unit vector defining the direction of the X axis.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometryresource/lexical/ifcaxis2placement3d.htm#RefDirection"/>
        public TIfcDirection RefDirection { get; set; }


        /// <summary>
        /// Both directions start null because the class constraint makes default null. No fallback
        /// axis is set here.
        /// </summary>
        public IfcAxis2Placement3D()
        {
            // Null Axis and null RefDirection mean no value was given. No default direction is
            // filled in.
            this.Axis = default(TIfcDirection);
            this.RefDirection = default(TIfcDirection);
        }
    }
}
