namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a transformable object.
    /// </summary>
    public interface ITransformableF
    {
        /// <summary>
        /// Transforms the specified matrix.
        /// </summary>
        /// <param name="inMatrix">The matrix.</param>
        void Transform(Matrix4x4F inMatrix);
    }
}
