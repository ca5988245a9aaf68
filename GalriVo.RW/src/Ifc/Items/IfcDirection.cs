/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometryresource/lexical/ifcdirection.htm"/>
    public class IfcDirection : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// A list defining a direction, i.e. the list of direction ratios (X,Y,Z) (or (XY)) of a vector. The direction ratios provide proportional values along the X, Y, Z axis (or X, Y axis), and do not need to be normalized. The Dimensionality attribute of the Dimensional_Exponents select type determines whether this attribute shall list 2 or 3 values. As Dimension count is an optional attribute at the geometric_representation_context the list should be expected to provide three directional ratios unless specified otherwise. The same length of the direction ratios shall apply within one representation context. However geometric representation processors may not support arbitrary length.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometryresource/lexical/ifcdirection.htm#DirectionRatios"/>
        public double[] DirectionRatios { get; set; }

        /// <summary>
        /// Ratios do not need to be normalized. Length sets the dimension: 3 for spatial, 2 for
        /// planar.
        /// </summary>
        public IfcDirection()
        {
            // Default is the +Z direction, (0, 0, 1), with three ratios.
            this.DirectionRatios = new[] { 0.0, 0.0, 1.0 };
        }
    }
}
