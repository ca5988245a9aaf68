using System.Collections.Generic;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet.Voronoi.Legacy
{
    /// <summary>
    /// Legacy Voronoi diagram contract exposing generator points, regions and edges.
    /// </summary>
    internal interface IVoronoi
    {
        /// <summary>
        /// The generator points of the diagram.
        /// </summary>
        Point[] Points { get; }

        /// <summary>
        /// One region per generator point, holding its Voronoi cell.
        /// </summary>
        ICollection<VoronoiRegion> Regions { get; }

        /// <summary>
        /// Returns an sequence of voronoi edges.
        /// </summary>
        IEnumerable<IEdge> Edges { get; }
    }
}
