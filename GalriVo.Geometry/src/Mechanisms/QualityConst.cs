namespace GalriVo.Geometry.Mechanisms
{
    /// <summary>
    /// Tolerances of the mechanism solver.
    /// </summary>
    internal static class QualityConst
    {
        /// <summary>
        /// The angle, in radians, under which two directions are taken as parallel (the default angular tolerance).
        /// </summary>
        internal const double angleEpsilon = AngularComparer.DefaultAngle;
    }
}
