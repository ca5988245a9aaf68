using System.Collections.Generic;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet.Meshing {
    /// <summary>
    /// Interface for meshes produced by triangulation.
    /// </summary>
    /// <remarks>
    /// Users should never need to create or modify mesh instances directly.
    /// </remarks>
    internal interface IMesh {

        /// <summary>
        /// Gets a collection of the mesh vertices.
        /// </summary>
        ICollection<Vertex> Vertices { get; }

        /// <summary>
        /// Gets a collection of the mesh edges.
        /// </summary>
        IEnumerable<Edge> Edges { get; }

        /// <summary>
        /// Gets a collection of the mesh segments or subsegments.
        /// </summary>
        ICollection<SubSegment> Segments { get; }

        /// <summary>
        /// Gets a collection of the mesh triangles.
        /// </summary>
        ICollection<Triangle> Triangles { get; }

        /// <summary>
        /// Gets the holes of the mesh.
        /// </summary>
        IList<Point> Holes { get; }

        /// <summary>
        /// Gets the bounding box of the mesh.
        /// </summary>
        Rectangle Bounds { get; }

        /// <summary>
        /// Renumber mesh by sorting vertices according to their boundary marker.
        /// </summary>
        void Renumber();

        /// <summary>
        /// Refine the mesh using the given quality options.
        /// </summary>
        /// <remarks>
        /// Existings triangles will be split to meet the new area constraints
        /// defined in the options.
        /// </remarks>
        /// <param name="delaunay">
        /// Keep the mesh Delaunay. Additional splitting may be required.
        /// </param>
        void Refine(QualityOptions quality, bool delaunay);
    }
}
