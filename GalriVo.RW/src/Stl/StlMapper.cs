/*
 * Turns reader callbacks into Solid and Facet objects on an StlFile, and serves their data back to
 * a writer by facet and vertex index. During a read, SolidBegin creates the current Solid, each
 * FacetBegin appends a facet, and the setters act on the last facet, so calls must follow that
 * order. FacetEnd and SolidEnd drop facets without vertices and solids without facets. Vertex
 * coordinates are scaled by a length factor derived from the read or write options, while normals
 * pass through unscaled.
 */
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Geometry;
using System.Collections.Generic;

namespace GalriVo.RW.Stl
{
  internal class StlMapper : IStlMapper
  {

    #region Private Members

    /// <summary>
    /// Supplies the units whenever null options are set.
    /// </summary>
    private static readonly UnitsConfiguration DefaultUnitsConfiguration =
        new UnitsConfiguration
        {
          Length = default(Length)
        };

    private StlFileReaderOptions readOptions;
    private StlFileWriterOptions writeOptions;
    /// <summary>
    /// Both factors start at 1, so coordinates pass through unchanged until SetReadOptions or
    /// SetWriteOptions is called; they are instance state and carry over to every later file this
    /// mapper handles.
    /// </summary>
    private float readLengthFactor;
    private float writeLengthFactor;
    #endregion //Private Members

    #region Contructors

    public StlMapper()
    {
      readOptions = null;
      writeOptions = null;
      readLengthFactor = 1f;
      writeLengthFactor = 1f;
    }

    #endregion //Contructors

    #region ReadOptions

    public void SetReadOptions(StlFileReaderOptions inOptions)
    {
      readOptions = inOptions;

      var unitsConfiguration = (readOptions != null)
                                   ? readOptions.GetUnitsConfiguration()
                                   : DefaultUnitsConfiguration;

      // Vertices read afterwards are multiplied by this factor; for example, with a factor of
      // 0.001 a vertex coordinate of 250 is stored as 0.25.
      readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit();
    }

    #endregion //ReadOptions

    #region IStlMapper Members

    public void SolidBegin(StlFile inStlFile, int inTrianglesNumber)
    {
      inStlFile.Solid = new Solid()
      {
        Name = string.Empty
        , Facets = new List<Facet>((0 < inTrianglesNumber) ? inTrianglesNumber : 200)
      };
    }

    public void SetSolidName(StlFile inStlFile, string inName)
    {
      ((Solid)inStlFile.Solid).Name = inName;
    }

    public void FacetBegin(StlFile inStlFile)
    {
      ((Solid)inStlFile.Solid).Facets.Add(new Facet());
    }

    /// <summary>
    /// Acts on the last facet, so it throws ArgumentOutOfRangeException if no FacetBegin has run
    /// for the current solid.
    /// </summary>
    public void SetFacetNormalCoordinates(StlFile inStlFile, float inX, float inY, float inZ)
    {
      ((Solid)inStlFile.Solid).Facets[((Solid)inStlFile.Solid).Facets.Count - 1].Normal = new VectorF(inX, inY, inZ);
    }

    public void SetFacetAttributeValue(StlFile inStlFile, ushort inAttributeValue)
    {
      ((Solid)inStlFile.Solid).Facets[((Solid)inStlFile.Solid).Facets.Count - 1].AttributeByteCount = inAttributeValue;
    }

    /// <summary>
    /// Nothing to do here, because SetVertexCoordinates creates and appends the point itself.
    /// </summary>
    public void GenerateVertex(StlFile inStlFile)
    {
    }

    public void SetVertexCoordinates(StlFile inStlFile, float inX, float inY, float inZ)
    {
      ((Solid)inStlFile.Solid).Facets[((Solid)inStlFile.Solid).Facets.Count - 1].Vertices.Add(new PointF(inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor));
    }

    public void FacetEnd(StlFile inStlFile)
    {
      // A facet that received no vertices is discarded, so only facets with geometry remain.
      if (((Solid)inStlFile.Solid).Facets[((Solid)inStlFile.Solid).Facets.Count - 1].Vertices.Count == 0)
        ((Solid)inStlFile.Solid).Facets.RemoveAt(((Solid)inStlFile.Solid).Facets.Count - 1);
    }

    public void SolidEnd(StlFile inStlFile)
    {
      // A solid without facets is not added, and Solid is reset to null, which Read(Stream)
      // checks.
      if (((Solid)inStlFile.Solid).Facets.Count == 0)
      {
        inStlFile.Solid = null;
        return;
      }

      inStlFile.Solids.Add(inStlFile.Solid);

      // The solid is added before the trailing empty facet is removed; Solids holds the same
      // object, so the removal still shows there.
      if (((Solid)inStlFile.Solid).Facets[((Solid)inStlFile.Solid).Facets.Count - 1].Vertices.Count == 0)
        ((Solid)inStlFile.Solid).Facets.RemoveAt(((Solid)inStlFile.Solid).Facets.Count - 1);
    }

    #endregion IStlMapper Members

    #region WriteOptions

    public void SetWriteOptions(StlFileWriterOptions inOptions)
    {
      writeOptions = inOptions;

      var unitsConfiguration = (writeOptions != null)
                                   ? writeOptions.GetUnitsConfiguration()
                                   : DefaultUnitsConfiguration;

      // The write-side factor, applied in GetVertexCoordinates.
      writeLengthFactor = (float)unitsConfiguration.LengthFactorToUnit();
    }

    /// <summary>
    /// All write getters read the file's current Solid, so Solid must be set to the solid being
    /// written.
    /// </summary>
    public string GetSolidName(StlFile inStlFile)
    {
      return ((Solid)inStlFile.Solid).Name;
    }

    public int GetFacetNumber(StlFile inStlFile)
    {
      return ((Solid)inStlFile.Solid).Facets.Count;
    }

    public void GetFacetNormalCoordinates(StlFile inStlFile, int inFacetId, out float outX, out float outY, out float outZ)
    {
      VectorF normal = ((Solid)inStlFile.Solid).Facets[inFacetId].Normal;
      outX = normal.X;
      outY = normal.Y;
      outZ = normal.Z;
    }

    public void GetFacetAttributeValue(StlFile inStlFile, int inFacetId, out ushort outAttributeValue)
    {
      outAttributeValue = ((Solid)inStlFile.Solid).Facets[inFacetId].AttributeByteCount;
    }

    public void GetVertexCoordinates(StlFile inStlFile, int inFacetId, int inVertexId, out float outX, out float outY, out float outZ)
    {
      var facet = ((Solid)inStlFile.Solid).Facets[inFacetId];
      var vertex = facet.Vertices[inVertexId];
      outX = vertex.X * writeLengthFactor;
      outY = vertex.Y * writeLengthFactor;
      outZ = vertex.Z * writeLengthFactor;
    }

    #endregion WriteOptions
  }
}
