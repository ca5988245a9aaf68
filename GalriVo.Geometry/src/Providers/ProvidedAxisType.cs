namespace GalriVo.Geometry.Providers
{
    /// <summary>
    /// Stored as a byte; Unknown (0) is the default value of the type.
    /// </summary>
    public enum ProvidedAxisType : byte
    {
        Unknown = 0,
        FrontTop = 1,
        FrontBottom = 2,
        FrontLeft = 3,
        FrontRight = 4,
        BackTop = 5,
        BackBottom = 6,
        BackLeft = 7,
        BackRight = 8,
        MiddleTopLeft = 9,
        MiddleTopRight = 10,
        MiddleBottomLeft = 11,
        MiddleBottomRight = 12,
        /// <summary>
        /// The provider's own axis: the same value as Unknown.
        /// </summary>
        Default = Unknown,
        /// <summary>
        /// The provider's own axis, inferred from its geometry: the same value as Unknown.
        /// </summary>
        InferedAxis = Unknown,
        /// <summary>
        /// No axis.
        /// </summary>
        None = 13,
    }
}
