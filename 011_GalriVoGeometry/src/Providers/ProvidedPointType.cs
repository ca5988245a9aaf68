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
        XYZ = 8
    }
}
