using GalriVo.Base.Maths;

namespace GalriVo.Geometry
{
    /// <summary>
    /// Angle conversions on numbers.
    /// </summary>
    public static class AngleExtensions
    {
        /// <summary>
        /// Converts an angle in degrees to radians.
        /// </summary>
        /// <param name="inDegrees">The angle in degrees.</param>
        /// <returns>The angle in radians.</returns>
        public static double DegToRad(this double inDegrees)
        {
            return Angle.DegreesToRadians(inDegrees);
        }
    }
}
