namespace GalriVo.RW.Stl
{
  /// <summary>
  /// Converts between the STL records read or written by StlReader/StlWriter and the objects
  /// held in StlFile.Solid; StlMapperStore gives the one in use.
  /// </summary>
  public interface IStlMapper
  {
    #region Reading

    /// <summary>Sets the options the next read uses.</summary>
    void SetReadOptions(StlFileReaderOptions inOptions);

    /// <summary>Begins a solid; inTrianglesNumber is the count given by a binary header, -1 for text.</summary>
    void SolidBegin(StlFile inStlFile, int inTrianglesNumber);

    /// <summary>Sets the name of the current solid.</summary>
    void SetSolidName(StlFile inStlFile, string inName);

    /// <summary>Begins a facet of the current solid.</summary>
    void FacetBegin(StlFile inStlFile);

    /// <summary>Sets the normal of the current facet.</summary>
    void SetFacetNormalCoordinates(StlFile inStlFile, float inX, float inY, float inZ);

    /// <summary>Sets the attribute value of the current facet (binary files only).</summary>
    void SetFacetAttributeValue(StlFile inStlFile, ushort inAttributeValue);

    /// <summary>Announces a vertex of the current facet.</summary>
    void GenerateVertex(StlFile inStlFile);

    /// <summary>Sets the coordinates of the announced vertex.</summary>
    void SetVertexCoordinates(StlFile inStlFile, float inX, float inY, float inZ);

    /// <summary>Ends the current facet.</summary>
    void FacetEnd(StlFile inStlFile);

    /// <summary>Ends the current solid.</summary>
    void SolidEnd(StlFile inStlFile);

    #endregion

    #region Writing

    /// <summary>Sets the options the next write uses.</summary>
    void SetWriteOptions(StlFileWriterOptions inOptions);

    /// <summary>Returns the name of the solid to write.</summary>
    string GetSolidName(StlFile inStlFile);

    /// <summary>Returns the number of facets to write.</summary>
    int GetFacetNumber(StlFile inStlFile);

    /// <summary>Returns the normal of a facet.</summary>
    void GetFacetNormalCoordinates(StlFile inStlFile, int inFacetId, out float outX, out float outY, out float outZ);

    /// <summary>Returns the attribute value of a facet.</summary>
    void GetFacetAttributeValue(StlFile inStlFile, int inFacetId, out ushort outAttributeValue);

    /// <summary>Returns the coordinates of a vertex of a facet.</summary>
    void GetVertexCoordinates(StlFile inStlFile, int inFacetId, int inVertexId, out float outX, out float outY, out float outZ);

    #endregion
  }
}
