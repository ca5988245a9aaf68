/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcpresentationappearanceresource/lexical/ifccolourrgb.htm"/>
    /// <summary>
    /// This entity defines a colour as a combination of red, green, and blue values. This definition is device independent and thus most suited to specify the colours within a model.
    /// Device independency is achieved by applying the same calibration method for all rendered and displayed screen images regardless of the actual device characteristics. The method is explained using the X-Window colour system as an example. This method assumes a colour range of 16 bit per colour channel and calibrates the display device using a second-order polynomial.
    /// </summary>
    public class IfcColourRgb : IfcColourSpecification
    {
        /// <summary>
        /// Red component of the colour specification.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcpresentationappearanceresource/lexical/ifccolourrgb.htm#Red"/>
        public double Red { get; set; }


        /// <summary>
        /// Green component of the colour specification.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcpresentationappearanceresource/lexical/ifccolourrgb.htm#Green"/>
        public double Green { get; set; }


        /// <summary>
        /// Blue component of the colour specification.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcpresentationappearanceresource/lexical/ifccolourrgb.htm#Blue"/>
        public double Blue { get; set; }


        /// <summary>
        /// Red, Green and Blue start at 0.0, and no range is enforced on them. Name comes from the
        /// base class as null.
        /// </summary>
        public IfcColourRgb()
        { }
    }
}
