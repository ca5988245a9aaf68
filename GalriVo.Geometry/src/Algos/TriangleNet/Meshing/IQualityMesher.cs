using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet.Meshing {
    /// <summary>
    /// Interface for quality (Delaunay refinement) meshing, e.g. Ruppert's algorithm.
    /// </summary>
    internal interface IQualityMesher {

        /// <summary>
        /// Triangulate the given polygon.
        /// </summary>
        /// <param name="polygon">Input polygon.</param>
        /// <param name="quality">Quality constraints.</param>
        /// <returns>Mesh respecting input polygon with additional Steiner points.</returns>
        IMesh Triangulate(IPolygon polygon, QualityOptions quality);

        /// <summary>
        /// Triangulate the given polygon using the supplied constraint and quality options.
        /// </summary>
        /// <param name="polygon">Input polygon.</param>
        /// <param name="options">Constraints.</param>
        /// <param name="quality">Quality constraints.</param>
        /// <returns>Mesh respecting input polygon with additional Steiner points.</returns>
        IMesh Triangulate(IPolygon polygon, ConstraintOptions options, QualityOptions quality);
    }
}
