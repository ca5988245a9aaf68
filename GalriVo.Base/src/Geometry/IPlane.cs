
namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a coordinate system restricts to a 2D plane (double constraint plane).
    /// </summary>
    /// <remarks>
    /// Define the orthonormed frame (in [o i j k]) 
    /// </remarks>
    public interface IPlane
    {
        /// <summary>
        /// Gets the origine of the plane.
        /// </summary>
        Point Po { get; }

        /// <summary>
        /// Gets 'i' vector of the plane.
        /// </summary>
        UnitVector Vx { get; }

        /// <summary>
        /// Gets 'j' vector of the plane.
        /// </summary>
        UnitVector Vy { get; }

        /// <summary>
        /// Gets 'k' vector of the plane.
        /// </summary>
        UnitVector Vz { get; }

        /// <summary>
        /// Returns a point in the plane expressed in the absolute mark from a relative point.
        /// </summary>
        /// <param name="inPoint">The point to transform.</param>
        /// <returns>The absolute point.</returns>
        Point ToAbsolute(Point inPoint);

        /// <summary>
        /// Returns a vector in the plane expressed in the absolute mark from a relative point.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The absolute vector.</returns>
        Vector ToAbsolute(Vector inV);

        /// <summary>
        /// Returns a vector perpendicular to the plane expressed in the absolute mark from a relative point.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The absolute vector.</returns>
        UnitVector ToAbsolute(UnitVector inV);

        /// <summary>
        /// Returns a point in the plane expressed in the current mark from an absolute point.
        /// </summary>
        /// <param name="inP">The point to transform.</param>
        /// <returns>The relative point.</returns>
        Point ToRelative(Point inP);

        /// <summary>
        /// Returns a vector in the plane expressed in the current mark from an absolute vector.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The relative vector.</returns>
        Vector ToRelative(Vector inV);

        /// <summary>
        /// Returns a vector perpendicular to the plane expressed in the current mark from an absolute vector.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The relative vector.</returns>
        UnitVector ToRelative(UnitVector inV);
    }
}
