/*
 * Representation contexts share an abstract base with no state of its own. RepresentationContext
 * adds an identifier, a type string and a list of contexts.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Wrapper-class for items of the type REPRESENTATION_CONTEXT in the express schema.
	/// </summary>
    public abstract class RepresentationContextBase : Item
    {
        protected RepresentationContextBase()
        {
            
        }
    }
    public class RepresentationContext : RepresentationContextBase
    {
        #region Properties

        public string ContextIdentifier { get; set; }

        public string ContextType { get; set; }

        public List<RepresentationContextBase> RepresentationsInContext { get; set; }
        #endregion

        #region Constructor

        public RepresentationContext() : base()
        {
            // The capacity of 3 only reserves space; the list still starts with zero entries.
            RepresentationsInContext = new List<RepresentationContextBase>(3);
        }

        #endregion
    }

    
}
