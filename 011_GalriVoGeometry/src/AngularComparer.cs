namespace GalriVo.Geometry
{
    /// <summary>
    /// Default tolerances for comparing angles.
    /// </summary>
    public static class AngularComparer
    {
        /// <summary>
        /// The default angle, in radians, under which two directions are the same: 1e-3 degree.
        /// </summary>
        public const double DefaultAngle = 1e-3 * System.Math.PI / 180.0;
    }
}
