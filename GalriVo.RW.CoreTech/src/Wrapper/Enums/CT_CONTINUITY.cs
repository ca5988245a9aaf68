namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies whether the desired geometric continuity between two entities. Continuity may be on all types of edges (curves) and faces (surfaces).
    /// </summary>
    internal enum CT_CONTINUITY
    {
        /// <summary>
        /// As is
        /// </summary>
        AS_IS = -1,
        /// <summary>
        /// Geometric continuity
        /// </summary>
        C0,
        /// <summary>
        /// Tangent continuity
        /// </summary>
        C1,
        /// <summary>
        /// Curvature continuity
        /// </summary>
        C2
    }
}
