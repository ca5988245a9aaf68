namespace GalriVo.Geometry.Providers
{
    public enum ProvidedPlaneType : byte
    {
        /// <summary>
        /// Box face planes in positive and negative order along each axis.
        /// </summary>
        Unknown = 0,
        BoxPositiveX = 1,
        BoxNegativeX = 2,
        BoxPositiveY = 3,
        BoxNegativeY = 4,
        BoxPositiveZ = 5,
        BoxNegativeZ = 6,
        /// <summary>
        /// The provider's own plane: the same value as Unknown.
        /// </summary>
        Default = Unknown,
        /// <summary>
        /// The provider's own plane, inferred from its geometry: the same value as Unknown.
        /// </summary>
        InferedPlane = Unknown,
    }
}
