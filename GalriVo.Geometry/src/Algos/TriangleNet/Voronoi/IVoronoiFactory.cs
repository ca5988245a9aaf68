
namespace GalriVo.Geometry.Algos.TriangleNet.Voronoi
{
    /// <summary>
    /// Interface that defines a Voronoi diagram factory.
    /// </summary>
    /// <remarks>
    /// Can be used to create custom implementations (e.g. incremental structures).
    /// </remarks>
    internal interface IVoronoiFactory
    {
        /// <summary>
        /// Initialize the internal structures for the given counts.
        /// </summary>
        /// <param name="vertexCount">Expected number of vertices.</param>
        /// <param name="edgeCount">Expected number of half edges.</param>
        /// <param name="faceCount">Expected number of faces.</param>
        void Initialize(int vertexCount, int edgeCount, int faceCount);

        /// <summary>
        /// Reset all the internal structures.
        /// </summary>
        void Reset();

        /// <summary>
        /// Creates a new vertex instance.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        Vertex CreateVertex(double x, double y);
        
        /// <summary>
        /// Creates a new half-edge instance.
        /// </summary>
        /// <param name="origin">Origin vertex instance.</param>
        /// <param name="face">Face instance.</param>
        HalfEdge CreateHalfEdge(Vertex origin, Face face);
        
        /// <summary>
        /// Creates a new face instance.
        /// </summary>
        /// <param name="vertex">The dual triangle (Delaunay) vertex.</param>
        Face CreateFace(Geometry.Vertex vertex);
    }
}
