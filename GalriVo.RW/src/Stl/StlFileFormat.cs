namespace GalriVo.RW.Stl
{
  /// <summary>
  /// The two encodings of an STL file; stored as a byte in StlFileWriterOptions.
  /// </summary>
  public enum StlFileFormat : byte
  {
    /// <summary>80-byte header, facet count, 50 bytes per facet.</summary>
    Binary = 0,

    /// <summary>"solid ... facet normal ... vertex ... endsolid" text.</summary>
    Text = 1
  }
}
