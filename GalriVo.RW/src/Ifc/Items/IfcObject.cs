/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifckernel/lexical/ifcobject_lcm.htm"/>
    public abstract class IfcObject : IfcObjectDefinition
    {
        /// <summary>
        /// Free-text object type. IfcContext also derives from IfcObjectDefinition and declares its
        /// own ObjectType separately from this one.
        /// </summary>
        public string ObjectType { get; set; }


        protected IfcObject()
        {
            // Left null until a value is assigned.
            this.ObjectType = null;
        }
    }
}
