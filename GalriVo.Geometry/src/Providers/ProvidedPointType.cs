namespace GalriVo.Geometry.Providers
{
    public enum ProvidedPointType : byte
    {
        Unknown = 0,
        /// <summary>
        /// O marks a zero coordinate and X, Y or Z a set one, so XYO has X and Y set and Z zero.
        /// </summary>
        OOO = 1,
        XOO = 2,
        OYO = 3,
        OOZ = 4,
        XYO = 5,
        XOZ = 6,
        OYZ = 7,
        XYZ = 8,
        /// <summary>
        /// The provider's own point: the same value as Unknown.
        /// </summary>
        Standard = Unknown,
        /// <summary>
        /// The provider's own point, relative to it: the same value as Unknown.
        /// </summary>
        Relative = Unknown
    }
}
