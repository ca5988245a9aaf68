namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies policy for using analytic representation when converting geometry to NURBS.
    /// </summary>
    internal enum CT_CONVERT_POLICY
    {
        /// <summary>
        /// Not convert analytic surfaces.
        /// </summary>
        KEEP = -1,
        /// <summary>
        /// Use only nurbs surfaces. Analytic surfaces are replaced by nurbs surfaces.
        /// </summary>
        REPLACE,
        /// <summary>
        /// Analytic surfaces are preferred to nurbs surfaces in order to have the most precise analytical representation of the face.
        /// </summary>
        PREFER
    }
}
