/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcpresentationappearanceresource/lexical/ifccolourspecification.htm"/>
    /// <summary>
    /// This entity defines an abstract colour value as a select of the specific implemented colour types. Such implemented types are colour, device dependent colour and colour indexes.
    /// </summary>
    public abstract class IfcColourSpecification : IfcPresentationItem
    {
        /// <summary>
        /// The optional name of a specific colour.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcpresentationappearanceresource/lexical/ifccolourspecification.htm#Name"/>
        public string Name { get; set; }


        /// <summary>
        /// Name is optional and stays null unless the file supplies one.
        /// </summary>
        public IfcColourSpecification()
        {
            // Null means no colour name was given.
            this.Name = null;
        }
    }
}
