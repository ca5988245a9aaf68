namespace GalriVo.Geometry
{
    /// <summary>
    /// Default tolerances for comparing lengths.
    /// </summary>
    public static class LinearComparer
    {
        /// <summary>
        /// The default distance under which two points coincide: Base's distance tolerance.
        /// </summary>
        public const double DefaultPoint = GalriVo.Base.Maths.Tolerances.Distance;
    }
}
