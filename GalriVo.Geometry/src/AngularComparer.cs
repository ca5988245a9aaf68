namespace GalriVo.Geometry
{
    /// <summary>
    /// Default tolerances for comparing angles.
    /// </summary>
    public static class AngularComparer
    {
        /// <summary>
        /// The default angle, in radians, under which two directions are the same: Base's angular tolerance.
        /// </summary>
        public const double DefaultAngle = GalriVo.Base.Maths.Tolerances.AngleRadian;
    }
}
