
namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a vector in 3D space.
    /// </summary>
    public interface IVector
    {
        /// <summary>
        /// Gets the magnitude along the OX axis.
        /// </summary>
        double X { get; }

        /// <summary>
        /// Gets the magnitude along the OY axis.
        /// </summary>
        double Y { get; }

        /// <summary>
        /// Gets the magnitude along the OZ axis. 
        /// </summary>
        double Z { get; }

        /// <summary>
        /// Gets the length from orign (length of the vector).
        /// </summary>
        double Norm { get; }

        /// <summary>
        /// Gets the square of the length from origin (which is also the scalar product of the vector).
        /// </summary>
        double SqrNorm { get; }

        /// <summary>
        /// Determines weither the vector coincide with the origine using the basic tolerance.
        /// </summary>
        bool IsNull();

        /// <summary>
        /// Determines weither the vector coincide with the origine using a specifi tolerance.
        /// </summary>
        /// <param name="inTol">The tolerance.</param>
        bool IsNull(double inTol);

        /// <summary>
        /// Gets the angle in radians between the current vector and an other vector.
        /// </summary>
        /// <param name="inVector">The vector to calculate angle from.</param>
        /// <returns>The angle.</returns>
        double GetAngle(Vector inVector);

        /// <summary>
        /// Gets the angle in radians between the current vector and an other vector with a specified normal vector.
        /// </summary>
        /// <param name="inVector">The vector to calculate angle from.</param>
        /// <param name="inVn">The normal vector.</param>
        /// <returns>The angle.</returns>
        double GetAngle(Vector inVector, Vector inVn);

        /// <summary>
        /// Check if the current vector is parallel to another using the basic angular tolerance, with the same sense.
        /// </summary>
        /// <param name="inV">The input vector.</param>
        bool IsParallelTo(Vector inV);

        /// <summary>
        /// Check if the current vector is parallel to another one using the basic angular tolerance, with a specified vector sense.
        /// If inSense is true and vectors have in fact the same sense, the method will return true, otherwise false.
        /// If inSense is false and vectors have not in fact the same sense, the method will return true, otherwise false.
        /// </summary>
        /// <param name="inV">The input vector.</param>
        /// <param name="inSense">Test for the vector sense.</param>
        bool IsParallelTo(Vector inV, bool inSense);

        /// <summary>
        /// Check if the current vector is parallel to another one using the a specified angular tolerance, with the same sense.
        /// </summary>
        /// <param name="inV">The input vector.</param>
        /// <param name="inAngTol">The tolerance.</param>
        bool IsParallelTo(Vector inV, double inAngTol);

        /// <summary>
        /// Check if the current vector is parallel to another one using the a specified angular tolerance, with a specified vector sense.
        /// If inSense is true and vectors have in fact the same sense, the method will return true, otherwise false.
        /// If inSense is false and vectors have not in fact the same sense, the method will return true, otherwise false.
        /// </summary>
        /// <param name="inV">The input vector.</param>
        /// <param name="inSense">Test for the vector sense.</param>
        /// <param name="inAngTol">The tolerance.</param>
        bool IsParallelTo(Vector inV, bool inSense, double inAngTol);

        /// <summary>
        /// Check if the current vector is perpendicular to another using the basic angular tolerance.
        /// </summary>
        /// <param name="inV">The input vector.</param>
        bool IsOrthoTo(Vector inV);

        /// <summary>
        /// Check if the current vector is perpendicular to another one using the a normal vector, using the specified angular tolerance.
        /// </summary>
        /// <param name="inV">The input vector.</param>
        /// <param name="inAngTol">The tolerance.</param>
        bool IsOrthoTo(Vector inV, double inAngTol);

        /// <summary>
        /// Reverts the vector.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> the UndoRedo will be managed.</param>
        void Reverse(bool inManageUndoRedo);

        /// <summary>
        /// Reverts the vector without UndoRedo event.
        /// </summary>
        void ReverseRaw();
    }
}
