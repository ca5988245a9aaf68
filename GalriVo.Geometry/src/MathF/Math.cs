namespace GalriVo.Geometry.MathF
{
    /// <summary>
    /// Angle constants the surface triangulators read as MathF.Math.
    /// </summary>
    public static class Math
    {
        /// <summary>
        /// Half a turn, in radians.
        /// </summary>
        public const double PI = System.Math.PI;

        /// <summary>
        /// A full turn, in radians.
        /// </summary>
        public const double TwoPI = 2.0 * System.Math.PI;
    }
}
