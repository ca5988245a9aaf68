using System.IO;

namespace GalriVo.Geometry.Algos.TriangleNet.IO
{
  /// <summary>
  /// File format interface.
  /// </summary>
  internal interface IFileFormat {
    /// <summary>
    /// Lets a caller test whether a file suits this format before reading it.
    /// </summary>
    bool IsSupported(string file);
  }
}
