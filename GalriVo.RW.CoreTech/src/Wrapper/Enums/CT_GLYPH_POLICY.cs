namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies fonts policy.
    /// </summary>
    internal enum CT_GLYPH_POLICY
    {
        /// <summary>
        /// Fonts (font attributes) are ignored
        /// </summary>
        AS_IS = -1,
        /// <summary>
        /// Font attributes are translated into contours: Text constituted by groups of 'glyph' loops, that are either contours or filled faces.
        /// </summary>
        CONTOURS,
        /// <summary>
        /// Surfaces are created: Text constituted by a planar face for each character.
        /// </summary>
        FILLED
    }
}
