/*
 * Internal style assignment whose presentation styles are just its Styles list, which is null
 * until assigned.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    internal class IfcPresentationStyleAssignment :
        IfcStyleAssignment
    {
        public List<IfcPresentationStyleSelect> Styles { get; set; }

        public override IEnumerable<IfcPresentationStyleSelect> PresentationStyles { get { return Styles; } }
    }
}
