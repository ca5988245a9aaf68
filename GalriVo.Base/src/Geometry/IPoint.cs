
namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a point in 3D space.
    /// </summary>
    public interface IPoint
    {
        /// <summary>
        /// Gets the x-coordinate.
        /// </summary>
        double X { get; }

        /// <summary>
        /// Gets the y-coordinate.
        /// </summary>
        double Y { get; }

        /// <summary>
        /// Gets the z-coordinate.
        /// </summary>
        double Z { get; }

        /// <summary>
        /// Gets the distance from origin (O, I, J, K).
        /// </summary>
        double Norm { get; }

        /// <summary>
        /// Gets the square of the distance from origin (O, I, J, K).
        /// </summary>
        /// <remarks>
        /// Returns the same value as calling point.Norm*point.Norm.
        /// </remarks>
        double SqrNorm { get; }

        /// <summary>
        /// Determines weither a point coincide in space with another using the basic tolerance.
        /// </summary>
        /// <param name="inPoint">The reference point.</param>
        bool CoincidesWith(Point inPoint);

        /// <summary>
        /// Determines weither a point coincide in space with another using a specified tolerance.
        /// </summary>
        /// <param name="inPoint">The reference point.</param>
        /// <param name="inTolerance">The tolerance.</param>
        bool CoincidesWith(Point inPoint, double inTolerance);

        /// <summary>
        /// Gets the angle between this point and two other.
        /// </summary>
        /// <param name="inPoint1">The first point.</param>
        /// <param name="inPoint2">The second point.</param>
        /// <returns>The angle between the three points as a vertex, in radians.</returns>
        double GetAngle(Point inPoint1, Point inPoint2);

        /// <summary>
        /// Gets the angle (in radians) between three points with a specified normal vector.
        /// </summary>
        /// <param name="inPoint1">The first point.</param>
        /// <param name="inPoint2">The second point.</param>
        /// <param name="inNormalVector">The normal vector of the points.</param>
        /// <returns>The angle between the three points as a vertex, in radians.</returns>
        double GetAngle(Point inPoint1, Point inPoint2, Vector inNormalVector);

        /// <summary>
        /// Get the square of the distance to another point.
        /// </summary>
        /// <param name="inPoint">The reference point.</param>
        double GetSqrDistance(Point inPoint);

        /// <summary>
        /// Get the distance to another point.
        /// </summary>
        /// <param name="inPoint">The reference point.</param>
        double GetDistance(Point inPoint);

        /// <summary>
        /// Representes point in cyclindrical coordinates.
        /// </summary>
        /// <param name="outR">The distance in space from a specified axis.</param>
        /// <param name="outA">The angle in radians measured around the specified axis.</param>
        /// <param name="outZ">The positions along the specified axis, measured as usual in the specified axis direction, from the point of the axis closer to the measured point ("origin").</param>
        void GetCylindricalCoordinates(out double outR, out double outA, out double outZ);
    }
}
