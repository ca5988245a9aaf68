using System.Diagnostics.CodeAnalysis;


namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a coordinate system that can be restricted to a 2D plane (constraints double plane).
    /// </summary>
    /// <remarks>
    /// Define the orthonormed frame represented as Vx cross Vy = Vz;
    /// </remarks>
    public interface IFrame
    {
        /// <summary>
        /// Gets the origin point of the frame.
        /// </summary>
        Point Po { get; }

        /// <summary>
        /// Gets 'i' vector of the frame.
        /// </summary>
        UnitVector Vx { get; }

        /// <summary>
        /// Gets 'j' vector of the frame.
        /// </summary>
        UnitVector Vy { get; }

        /// <summary>
        /// Gets 'k' vector of the frame
        /// </summary>
        UnitVector Vz { get; }

        /// <summary>
        /// Gets a point in the frame.
        /// </summary>
        /// <param name="inX">Distance from origin on the 'i' vector of the frame.</param>
        /// <param name="inY">Distance from origin on the 'j' vector of the frame.</param>
        /// <param name="inZ">Distance from origin on the 'k' vector of the frame.</param>
        Point GetPoint(double inX, double inY, double inZ);

        /// <summary>
        /// Gets a point in the frame.
        /// </summary>
        /// <param name="inPoint">The absolute point from which distance are calculated.</param>
        Point GetPoint(Point inPoint);

        /// <summary>
        /// Gets a polar point.
        /// </summary>
        /// <param name="inR">distance from origin (in frame).</param>
        /// <param name="inA">angle from 'i' vector of the frame.</param>
        Point GetPolarPoint(double inR, double inA);

        /// <summary>
        /// Gets a cylindrical point.
        /// </summary>
        /// <param name="inR">distance from origin (in frame).</param>
        /// <param name="inA">angle from 'i' vector of the frame.</param>
        /// <param name="inZ">height from origin (in frame).</param>
        Point GetCylindricalPoint(double inR, double inA, double inZ);

        /// <summary>
        /// Gets a spherical point.
        /// </summary>
        /// <param name="inR">Radial distance  from origin (in frame).</param>
        /// <param name="inPhi">Polar angle from 'k' vector of the frame (in degree).</param>
        /// <param name="inTheta">Azimuthal angle on frame xy plane (in degree).</param>
        Point GetSphericalPoint(double inR, double inPhi, double inTheta);

        /// <summary>
        /// Gets a vector.
        /// </summary>
        /// <param name="inX">Distance on 'i' vector of the frame.</param>
        /// <param name="inY">Distance on 'j' vector of the frame.</param>
        /// <param name="inZ">Distance on 'k' vector of the frame.</param>
        Vector GetVector(double inX, double inY, double inZ);

        /// <summary>
        /// Gets a vector.
        /// </summary>
        /// <param name="inVector">The vector.</param>
        Vector GetVector(Vector inVector);

        /// <summary>
        /// Returns a point expressed in the absolute mark from a relative point.
        /// </summary>
        /// <param name="inPoint">The point to transform.</param>
        /// <returns>The absolute point.</returns>
        Point ToAbsolute(Point inPoint);

        /// <summary>
        /// Returns a vector expressed in the absolute mark from a relative point.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The absolute vector.</returns>
        Vector ToAbsolute(Vector inV);

        /// <summary>
        /// Returns a vector expressed in the absolute mark from a relative point.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The absolute vector.</returns>
        UnitVector ToAbsolute(UnitVector inV);

        /// <summary>
        /// Returns a point expressed in the current mark from an absolute point.
        /// </summary>
        /// <param name="inP">The point to transform.</param>
        /// <returns>The relative point.</returns>
        Point ToRelative(Point inP);

        /// <summary>
        /// Returns a vector expressed in the current mark from an absolute vector.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The relative vector.</returns>
        Vector ToRelative(Vector inV);

        /// <summary>
        /// Returns a vector expressed in the current mark from an absolute vector.
        /// </summary>
        /// <param name="inV">The vector to transform.</param>
        /// <returns>The relative vector.</returns>
        UnitVector ToRelative(UnitVector inV);
    }
}
