namespace GalriVo.Geometry.Providers
{
    public enum ProvidedDirectionType : byte
    {
        /// <summary>
        /// Signed axis directions: positive and negative X, Y, then Z.
        /// </summary>
        Unknown = 0,
        PositiveX = 1,
        NegativeX = 2,
        PositiveY = 3,
        NegativeY = 4,
        PositiveZ = 5,
        NegativeZ = 6,
        /// <summary>
        /// The provider's own direction: the same value as Unknown.
        /// </summary>
        Default = Unknown,
        /// <summary>
        /// The provider's own direction, inferred from its geometry: the same value as Unknown.
        /// </summary>
        InferedDirection = Unknown,
    }
}
