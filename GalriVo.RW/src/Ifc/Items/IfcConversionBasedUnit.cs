/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcmeasureresource/lexical/ifcconversionbasedunit.htm"/>
    public class IfcConversionBasedUnit : IfcNamedUnit
    {
        /// <summary>
        /// Human Interface Name for the conversion based unit.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcmeasureresource/lexical/ifcconversionbasedunit.htm#Name"/>
        public string Name { get; set; }


        /// <summary>
        /// Provides the measure and unit (an IfcReal measure with unit component) for converting to SI (or the review process defined base unit). The number stated is the multiplying factor to obtain the SI unit.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcmeasureresource/lexical/ifcconversionbasedunit.htm#ConversionFactor"/>
        public IfcMeasureWithUnit ConversionFactor { get; set; }


        /// <summary>
        /// Name starts empty rather than null, and ConversionFactor starts null. A new unit has no
        /// conversion until one is assigned.
        /// </summary>
        public IfcConversionBasedUnit()
        {
            this.Name = string.Empty;
            this.ConversionFactor = null;
        }
    }
}
