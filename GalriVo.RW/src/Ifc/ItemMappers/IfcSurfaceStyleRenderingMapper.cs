/*
 * Provides concrete mappers that keep surface-style attributes in generic item classes.
 * IfcSurfaceStyleRenderingMapper fixes the colour-or-factor, specular-highlight and
 * reflectance-method types to IfcColourOrFactor, IfcSpecularHighlightSelect and
 * IfcReflectanceMethodEnum, and leaves the RGB colour type open. IfcSurfaceStyleShadingMapper does
 * the same for the two shading attributes. Each override is a one-line property copy, so the
 * attribute order, keywords and reference handling all come from the base mappers.
 */
#pragma warning disable 1591

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// The rendering base derives from the shading base, so this class has to implement the surface
    /// colour and transparency accessors as well as the seven rendering ones.
    /// </summary>
    public class IfcSurfaceStyleRenderingMapper<TIfcColourRgb> : IfcSurfaceStyleRenderingBaseMapper<
        IfcSurfaceStyleRendering<TIfcColourRgb>, 
        TIfcColourRgb,
        IfcColourOrFactor,
        IfcSpecularHighlightSelect,
        IfcReflectanceMethodEnum> where TIfcColourRgb : class
    {
        #region Implementation of IfcSurfaceStyleRenderingBaseMapper<IfcSurfaceStyleRendering<TIfcColourRgb>,TIfcColourRgb,IfcColourOrFactor,IfcSpecularHighlightSelect,IfcReflectanceMethodEnum>
        /// <summary>
        /// Receives the reference bound by the shading base's Read, already cast to TIfcColourRgb.
        /// </summary>
        protected override void SetSurfaceColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, TIfcColourRgb inSurfaceColour)
        {
            inItem.SurfaceColour = inSurfaceColour;
        }

        /// <summary>
        /// Null is stored as is, and GetTransparency hands it back unchanged to the writer's
        /// optional-real syntax.
        /// </summary>
        protected override void SetTransparency(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, double? inTransparency)
        {
            inItem.Transparency = inTransparency;
        }

        protected override void SetDiffuseColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, IfcColourOrFactor inDiffuseColour)
        {
            inItem.DiffuseColour = inDiffuseColour;
        }

        protected override void SetTransmissionColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, IfcColourOrFactor inTransmissionColour)
        {
            inItem.TransmissionColour = inTransmissionColour;
        }

        protected override void SetDiffuseTransmissionColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, IfcColourOrFactor inDiffuseTransmissionColour)
        {
            inItem.DiffuseTransmissionColour = inDiffuseTransmissionColour;
        }

        protected override void SetReflectionColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, IfcColourOrFactor inReflectionColour)
        {
            inItem.ReflectionColour = inReflectionColour;
        }

        protected override void SetSpecularColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, IfcColourOrFactor inSpecularColour)
        {
            inItem.SpecularColour = inSpecularColour;
        }

        protected override void SetSpecularHighlight(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, IfcSpecularHighlightSelect inSpecularHighlight)
        {
            inItem.SpecularHighlight = inSpecularHighlight;
        }

        /// <summary>
        /// Stored as a value, not a reference, so it never appears among the referenced items.
        /// </summary>
        protected override void SetReflectanceMethod(IfcSurfaceStyleRendering<TIfcColourRgb> inItem, IfcReflectanceMethodEnum inReflectanceMethod)
        {
            inItem.ReflectanceMethod = inReflectanceMethod;
        }

        /// <summary>
        /// These getters feed both Write and GetReferencedItems. Whatever the setters stored is
        /// what gets written and what gets reported as referenced.
        /// </summary>
        protected override TIfcColourRgb GetSurfaceColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.SurfaceColour;
        }

        protected override double? GetTransparency(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.Transparency;
        }

        protected override IfcColourOrFactor GetDiffuseColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.DiffuseColour;
        }

        protected override IfcColourOrFactor GetTransmissionColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.TransmissionColour;
        }

        protected override IfcColourOrFactor GetDiffuseTransmissionColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.DiffuseTransmissionColour;
        }

        protected override IfcColourOrFactor GetReflectionColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.ReflectionColour;
        }

        protected override IfcColourOrFactor GetSpecularColour(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.SpecularColour;
        }

        protected override IfcSpecularHighlightSelect GetSpecularHighlight(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.SpecularHighlight;
        }

        protected override IfcReflectanceMethodEnum GetReflectanceMethod(IfcSurfaceStyleRendering<TIfcColourRgb> inItem)
        {
            return inItem.ReflectanceMethod;
        }
        #endregion
    }

    /// <summary>
    /// Fixes the colour type to IfcColourRgb. Being internal, it can be used directly only within
    /// this assembly.
    /// </summary>
    internal class IfcSurfaceStyleShadingMapper : IfcSurfaceStyleShadingMapper<IfcColourRgb>
    {
    }

    /// <summary>
    /// Handles IFCSURFACESTYLESHADING items that carry only the two shading attributes, kept in
    /// IfcSurfaceStyleShading's SurfaceColour and Transparency properties.
    /// </summary>
    public class IfcSurfaceStyleShadingMapper<TIfcColourRgb> : IfcSurfaceStyleShadingBaseMapper<
        IfcSurfaceStyleShading<TIfcColourRgb>, 
        TIfcColourRgb> where TIfcColourRgb : class
    {
	    #region Overrides of IfcSurfaceStyleShadingBaseMapper<IfcSurfaceStyleShading<TIfcColourRgb>,TIfcColourRgb>
	    protected override void SetSurfaceColour(IfcSurfaceStyleShading<TIfcColourRgb> inItem, TIfcColourRgb inSurfaceColour)
	    {
	        inItem.SurfaceColour = inSurfaceColour;
	    }

	    protected override void SetTransparency(IfcSurfaceStyleShading<TIfcColourRgb> inItem, double? inTransparency)
	    {
	        inItem.Transparency = inTransparency;
	    }

	    protected override TIfcColourRgb GetSurfaceColour(IfcSurfaceStyleShading<TIfcColourRgb> inItem)
	    {
	        return inItem.SurfaceColour;
	    }

	    protected override double? GetTransparency(IfcSurfaceStyleShading<TIfcColourRgb> inItem)
	    {
	        return inItem.Transparency;
	    }
	    #endregion
    }
}
