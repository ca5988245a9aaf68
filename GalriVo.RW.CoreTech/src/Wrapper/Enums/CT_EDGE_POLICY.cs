namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies for edges and faces which topology to use: which to remove, convert boundary or split multi domain faces, etc.
    /// </summary>
    internal enum CT_EDGE_POLICY
    {
        /// <summary>
        /// Members after AS_IS are implicitly numbered 0 to 4. As a result, default(CT_EDGE_POLICY)
        /// is ONLY_2D, not AS_IS.
        /// </summary>
        AS_IS = -1,
        ONLY_2D,
        ONLY_3D,
        BOTH_2D_AND_3D,
        EXACT_AND_2D,
        EXACT_AND_3D
    }
}
