/*
 * Adapts a PLY reader and writer to a RenderingHybridShape stored in PlyFile.Solid, using only the
 * mesh of its first rendering. Reading sets the length factor through SetReadOptions or
 * SetLengthUnit, builds the mesh in SetSizes, fills the vertex and index buffers through SetPoint
 * and SetFace, and finishes in EndRead. Writing calls SetWriteOptions and then the point getters.
 * Coordinates are multiplied by the read factor on the way in and by the write factor on the way
 * out.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Ply;

namespace GalriVo.RW.Geometry.Ply;

/// <summary>
/// Importe fichier PLY
/// </summary>
public sealed class MeshPlyMapper : IMeshPlyMapper
{
    #region Fields

    /// <summary>
    /// Fallback used when the options are null: a configuration whose length unit is the
    /// micrometre.
    /// </summary>
    private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration()
    {
        Length = Length.Micrometer
    };

    private PlyFileReaderOptions readOptions;
    private float readLengthFactor;

    private PlyFileWriterOptions writeOptions;
    private float writeLengthFactor;

    #endregion Fields

    #region Constructor

    public MeshPlyMapper()
    {
        readOptions = null;
        readLengthFactor = 1f;

        writeOptions = null;
        writeLengthFactor = 1f;
    }

    #endregion Constructor

    #region Public methods

    public void SetWriteOptions(PlyFileWriterOptions inOptions)
    {
        writeOptions = inOptions;

        UnitsConfiguration unitsConfiguration = writeOptions != null ? writeOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
        writeLengthFactor = (float)unitsConfiguration.LengthFactorToUnit();
    }
    public int GetPointsNumber(PlyFile inPlyFile)
    {
        // Counts only the vertices of the first rendering's mesh, so the solid must be a
        // RenderingHybridShape with at least one rendering.
        return ((RenderingHybridShape)inPlyFile.Solid).Renderings[0].Mesh.VertexesCount;
    }
    public void GetPointCoordinates(PlyFile inPlyFile, int inPointIndex, out float outX, out float outY, out float outZ)
    {
        ((RenderingHybridShape)inPlyFile.Solid).Renderings[0].Mesh.GetVertexCoordinates(inPointIndex, out outX, out outY, out outZ);
        // Coordinates come back unscaled from the mesh and are multiplied here; a factor of 1000
        // turns 0.002 into 2.
        outX *= writeLengthFactor;
        outY *= writeLengthFactor;
        outZ *= writeLengthFactor;
    }
    public void SetReadOptions(PlyFileReaderOptions inOptions)
    {
        readOptions = inOptions;

        UnitsConfiguration unitsConfiguration = readOptions != null ? readOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
        readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit();
    }
    /// <summary>
    /// Sets only the read factor from a bare unit and leaves readOptions untouched. A later
    /// SetReadOptions overwrites it, and this call overwrites SetReadOptions, so the last call
    /// wins.
    /// </summary>
    public void SetLengthUnit(Length inUnit)
    {
        UnitsConfiguration configuration = new UnitsConfiguration
        {
            Length = inUnit
        };
        readLengthFactor = (float)configuration.LengthFactorFromUnit();
    }

    public void SetSizes(PlyFile inPlyFile, int inPointsNumber, int inFacesNumber, int inEdgesNumber)
    {
        RenderingHybridShape mesh = new RenderingHybridShape();
            // The face list stays empty, and the geometry lives only in the rendering mesh built
            // below.
            mesh.SetFaceListRaw(new List<Face>());
            mesh.SetRenderings(new[]
            {
            new Rendering
            {
                // Each face takes three index slots, so 10 faces reserve 30 triangle indices, next
                // to inPointsNumber vertices in the VertexSize12 layout.
                Mesh = new RenderingMesh(RenderingVertexSize.VertexSize12, inPointsNumber, inFacesNumber * 3),
                Brower = new MeshBrowser()
            }
        });
        inPlyFile.Solid = mesh;
    }
    public void SetPoint(PlyFile inPlyFile, int inPointIndex, float inX, float inY, float inZ)
    {
        // Stores into Vertexes12, matching the VertexSize12 layout chosen in SetSizes; the index
        // must lie below the vertex count given there.
        RenderingVertex12 vertex12 = new RenderingVertex12(inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor);
        ((RenderingHybridShape)inPlyFile.Solid).Renderings[0].Mesh.Vertexes12[inPointIndex] = vertex12;
    }
    public void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices)
    {
        // Copies the first three indices of the face into slots faceIndex*3 through faceIndex*3+2,
        // so face 4 fills slots 12, 13 and 14.
        Array.Copy(inIndices, 0, ((RenderingHybridShape)inPlyFile.Solid).Renderings[0].Mesh.TriangleIndices, inFaceIndex * 3, 3);
    }
    public void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices, byte inR, byte inG, byte inB, byte inA)
    {
        Array.Copy(inIndices, 0, ((RenderingHybridShape)inPlyFile.Solid).Renderings[0].Mesh.TriangleIndices, inFaceIndex * 3, 3);
    }
    public void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex)
    {
    }
    public void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex, byte inR, byte inG, byte inB, byte inA)
    {
    }
    public void EndRead(PlyFile inPlyFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
        // Only the first rendering is finished, and nothing is done if it is null.
        Rendering rendering = ((RenderingHybridShape)inPlyFile.Solid).Renderings[0];

        if (rendering == null)
            return;

        // When the read options ask for shapes as surfaces, the mesh is set to render on both
        // sides.
        if (readOptions != null && readOptions.ShapesAsSurfaces)
            rendering.MakeTwoSideRendering();
    }

    #endregion Public methods
}
