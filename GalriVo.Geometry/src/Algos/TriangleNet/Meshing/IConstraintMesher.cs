using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet.Meshing {
    /// <summary>
    /// Interface for constraint (unquality) mesher, e.g. Dwyer's algorithms.
    /// </summary>
    internal interface IConstraintMesher {

        /// <summary>
        /// Triangulate the given polygon.
        /// </summary>
        /// <param name="polygon">Input polygon.</param>
        /// <returns>Mesh respecting segments in input polygon.</returns>
        IMesh Triangulate(IPolygon polygon);

        /// <summary>
        /// Triangulate the given polygon using the supplied constraint options.
        /// </summary>
        /// <param name="polygon">Input polygon.</param>
        /// <param name="options">Constraints.</param>
        /// <returns>Mesh respecting segments in input polygon.</returns>
        IMesh Triangulate(IPolygon polygon, ConstraintOptions options);
    }
}
