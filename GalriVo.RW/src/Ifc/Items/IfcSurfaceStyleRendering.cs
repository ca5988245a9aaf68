/*
 * Extends surface shading with colour-or-factor values for the diffuse, transmission, diffuse
 * transmission, reflection and specular terms, plus a specular highlight and a reflectance method.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcSurfaceStyleRendering<TIfcColourRgb> :
        IfcSurfaceStyleShading<TIfcColourRgb>
        where TIfcColourRgb : class
    {
        public IfcColourOrFactor DiffuseColour { get; set; }
        public IfcColourOrFactor TransmissionColour { get; set; }
        public IfcColourOrFactor DiffuseTransmissionColour { get; set; }
        public IfcColourOrFactor ReflectionColour { get; set; }
        public IfcColourOrFactor SpecularColour { get; set; }
        public IfcSpecularHighlightSelect SpecularHighlight { get; set; }
        public IfcReflectanceMethodEnum ReflectanceMethod { get; set; }

        public IfcSurfaceStyleRendering()
        {
            // Each colour term and the highlight start null and ReflectanceMethod starts at
            // NOTDEFINED, while the base constructor has already left SurfaceColour unset and
            // Transparency at 0.
            this.DiffuseColour = null;
            this.TransmissionColour = null;
            this.DiffuseTransmissionColour = null;
            this.ReflectionColour = null;
            this.SpecularColour = null;
            this.SpecularHighlight = null;
            this.ReflectanceMethod = IfcReflectanceMethodEnum.NOTDEFINED;
        }
    }
}
