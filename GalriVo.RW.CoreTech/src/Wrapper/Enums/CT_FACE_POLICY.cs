namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies for edges and faces which topology to use: which to remove, convert boundary or split multi domain faces, etc.
    /// </summary>
    internal enum CT_FACE_POLICY
    {
        /// <summary>
        /// SPLIT_MULTI_DOMAIN is implicitly 0, so an unset field of this type means split, not
        /// AS_IS. Set AS_IS explicitly when no change is wanted.
        /// </summary>
        AS_IS = -1,
        /// <summary>
        /// Split faces, which contain both exact to-be-simplified and non-exact edges.
        /// </summary>
        SPLIT_MULTI_DOMAIN
    }
}
