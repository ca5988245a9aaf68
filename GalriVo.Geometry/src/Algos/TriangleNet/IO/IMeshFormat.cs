/*
 * Mesh file format contract: import a mesh from a file, write one to a file or stream.
 */
using GalriVo.Geometry.Algos.TriangleNet.Meshing;
using System.IO;

namespace GalriVo.Geometry.Algos.TriangleNet.IO
{
  /// <summary>
  /// Mesh file format interface.
  /// </summary>
  internal interface IMeshFormat : IFileFormat
  {
    IMesh Import( string filename );
    void Write(IMesh mesh, string filename);
    void Write(IMesh mesh, Stream stream);
  }
}
