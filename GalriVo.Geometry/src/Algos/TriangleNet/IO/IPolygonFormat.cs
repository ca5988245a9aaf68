/*
 * Polygon file format contract: read from a file, write to a file or stream.
 */
using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using System.IO;

namespace GalriVo.Geometry.Algos.TriangleNet.IO {
  internal interface IPolygonFormat : IFileFormat {
    IPolygon Read( string filename );
    void Write(IPolygon polygon, string filename);
    void Write(IPolygon polygon, Stream stream);
  }
}
