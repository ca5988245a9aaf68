/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometryresource/lexical/ifccartesianpoint.htm" />
    /// <summary>
    /// A point defined by its coordinates (X,Y,Z) (Y,Z or X) in a Cartesian coordinate system.
    /// </summary>
    public class IfcCartesianPoint : IfcPoint
    {
        /// <summary>
        /// Cartesian coordinates defined for this cartesian point. The list size selects the dimension count (2 for a planar curve, 3 for a spatial curve).
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometryresource/lexical/ifccartesianpoint.htm#Coordinates"/>
        public double[] Coordinates { get; set; }


        /// <summary>
        /// Starts as the 3D origin (0, 0, 0). A 2D point needs a two-element array assigned in its
        /// place.
        /// </summary>
        public IfcCartesianPoint()
        {
            this.Coordinates = new double[3];
        }
    }
}
