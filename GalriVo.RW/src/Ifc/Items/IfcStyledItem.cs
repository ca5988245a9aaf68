/*
 * Attaches a name and style assignments to an item; the constructor sets nothing, so each member
 * keeps its default.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
	public class IfcStyledItem<TIfcRepresentationItem> :
		IfcRepresentationItem
    {
		public TIfcRepresentationItem Item { get; set; }
		public List<IfcStyleAssignment> IfcStyles { get; set; }
		public string Name { get; set; }

        public IfcStyledItem()
	    {
	    }
    }
}
