/*
 * Abstract style assignment whose subclasses must expose their presentation styles as an
 * enumerable sequence.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcStyleAssignment : IfcStyleAssignmentSelect
    {
        public abstract IEnumerable<IfcPresentationStyleSelect> PresentationStyles { get; }

        protected IfcStyleAssignment()
	    {
	    }
    }
}
