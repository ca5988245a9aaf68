namespace GalriVo.Geometry
{
    /// <summary>
    /// Default tolerances for comparing lengths.
    /// </summary>
    public static class LinearComparer
    {
        /// <summary>
        /// The default distance under which two points coincide (as in Point.CoincidesWith).
        /// </summary>
        public const double DefaultPoint = 1e-7;
    }
}
