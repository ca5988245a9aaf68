using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using GalriVo.Geometry.Algos.TriangleNet.IO;
using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.TriangleNet.Meshing
{
  /// <summary>
  /// Represents a triangle Mesh.
  /// </summary>
  internal interface IMesh : IEnumerable<ITriangle>
  {
    /// <summary>
    /// Gets the holes of the mesh.
    /// </summary>
    List<Point> Holes { get; }

    /// <summary>
    /// Gets the regional attributes of the mesh.
    /// </summary>
    List<RegionPointer> Regions { get; }

    /// <summary>
    /// Update the Mesh with a new polygon.
    /// </summary>
    /// <param name="polygon">The polygon.</param>
    /// <param name="config">The triangulation options.</param>
    void Load(IPolygon polygon, Configuration config);

    /// <summary>
    /// Save the current mesh to file.
    /// </summary>
    /// <param name="filename">The filename.</param>
    /// <param name="fmt">The file format.</param>
    void Save( string filename, IMeshFormat fmt );
  }
}
