/*
 * Surface style with a side and a list of style elements; Side starts at POSITIVE and Styles at
 * null.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public class IfcSurfaceStyle :
        IfcPresentationStyle, 
        IfcPresentationStyleSelect
	{
        public IfcSurfaceSide Side { get; set; }
		public List<IfcSurfaceStyleElementSelect> Styles { get; set; }

        public IfcSurfaceStyle()
        {
            Side = IfcSurfaceSide.POSITIVE;
            Styles = null;
        }

        public override IEnumerable<IfcPresentationStyleSelect> PresentationStyles
        {
            get
            {
                // Yields itself as its one presentation style.
                yield return this;
            }
        }
    }
}
