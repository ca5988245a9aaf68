/*
 * Surface shading with a colour of the type-argument type and an optional transparency.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcSurfaceStyleShading<TIfcColourRgb> :
        IfcPresentationItem, 
        IfcSurfaceStyleElementSelect
        where TIfcColourRgb : class
    {
        public TIfcColourRgb SurfaceColour { get; set; }
        public double? Transparency { get; set; }

        public IfcSurfaceStyleShading()
        {
            SurfaceColour = default(TIfcColourRgb);
            // Transparency starts at 0, not null, so a new shading already reports a value.
            Transparency = 0;
        }
    }
}
