namespace GalriVo.Geometry.Providers
{
    /// <summary>
    /// Unknown is the only member, so every request currently passes the default value.
    /// </summary>
    public enum ProvidedFrameType : byte
    {
        Unknown = 0,
        /// <summary>
        /// The provider's own frame: the same value as Unknown.
        /// </summary>
        Default = Unknown,
    }
}
