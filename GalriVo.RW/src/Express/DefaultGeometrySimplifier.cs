namespace GalriVo.RW.Express
{
    /// <summary>
    /// Class implementing the default settings for geometry simplification.
    /// </summary>
    public sealed class DefaultGeometrySimplifier : IGeometrySimplifier
    {
        /// <summary>
        /// Gets a value indicating whether to shapes as surfaces.
        /// </summary>
        /// <value><c>true</c> if [shapes as surfaces]; otherwise, <c>false</c>.</value>
        public bool ShapesAsSurfaces { get { return false; } }
        /// <summary>
        /// Gets a value indicating whether to simplify curves.
        /// </summary>
        /// <value><c>true</c> if [simplify curves]; otherwise, <c>false</c>.</value>
        public bool SimplifyCurves { get { return false; } }
        /// <summary>
        /// Gets a value indicating whether to simplify surfaces.
        /// </summary>
        /// <value><c>true</c> if [simplify surfaces]; otherwise, <c>false</c>.</value>
        public bool SimplifySurfaces { get { return false; } }
        /// <summary>
        /// Gets the linear tolerance.
        /// </summary>
        /// <value>The linear tolerance.</value>
        public double LinearTolerance { get { return GalriVo.Base.Maths.Tolerances.Length; } }
        /// <summary>
        /// Gets the angular tolerance.
        /// </summary>
        /// <value>The angular tolerance.</value>
        public double AngularTolerance { get { return GalriVo.Base.Maths.Tolerances.AngleRadian; } }
    }
}
