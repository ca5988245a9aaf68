/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifckernel/lexical/ifccontext_lcm.htm"/>
    public abstract class IfcContext : IfcObjectDefinition
    {
        /// <summary>
        /// Defines the type of the object, which is a string value that may be used for specifying additional textual information about the object. This is a local, user managed property.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifckernel/lexical/ifcobject.htm#ObjectType"/>
        public string ObjectType { get; set; }


        /// <summary>
        /// The name used when referring to the object by its long name, which is a human interpretable designation. This property is provided in addition to the Name property. The same Name property applies e.g. for machine interpretable identification. This is a local, user managed property.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifckernel/lexical/ifccontext.htm#LongName"/>
        public string LongName { get; set; }


        /// <summary>
        /// Values are defined for a project context to hold the name of the phase, for which this context defines the project status. The phase attribute is not valid for model views.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifckernel/lexical/ifccontext.htm#Phase"/>
        public string Phase { get; set; }


        /// <summary>
        /// Definition from Product Management Rules: A context representation needs to exists for every representation of a product definition in a model view on a project. The list of context representations is of minimum cardinality 1 in the project, but 0 in a model view. It is mandatory at the enterprise ias extension.
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifckernel/lexical/ifccontext.htm#RepresentationContexts"/>
        public List<IfcRepresentationContext> RepresentationContexts { get; set; }


        /// <summary>
        /// Reference to the units used for this context
        /// </summary>
        /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifckernel/lexical/ifccontext.htm#UnitsInContext"/>
        public IfcUnitAssignment UnitsInContext { get; set; }


        /// <summary>
        /// Every attribute starts null, including RepresentationContexts, which is not an empty
        /// list. Check for null before enumerating it.
        /// </summary>
        protected IfcContext()
        {
            this.ObjectType = null;
            this.LongName = null;
            this.Phase = null;
            // Null rather than empty, so code that enumerates without a null check throws on a new
            // instance.
            this.RepresentationContexts = null;
            this.UnitsInContext = null;
        }
    }
}
