/*
 * Adapts a PLY reader and writer to a PointsCloud held in PlyFile.Solid. Reading sets the length
 * factor through SetReadOptions or SetLengthUnit, creates the cloud in SetSize, and inserts each
 * vertex through SetPoint, with or without colour. It ends with EndRead, which splits the cloud.
 * The face and edge callbacks store nothing, so only vertices reach the cloud. Writing sets the
 * write factor and then reads back the count and each scaled, coloured point.
 */
using System;
using System.Threading;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;
using GalriVo.Geometry.Clouds;
using GalriVo.Geometry.Meshes;
using GalriVo.RW.Ply;

namespace GalriVo.RW.Geometry.Ply;

/// <summary>
/// Importe fichier PLY
/// </summary>
public sealed class PointsCloudPlyMapper : IPointsCloudPlyMapper
{
    #region Fields

    /// <summary>
    /// Fallback configuration, with the micrometre as length unit, used when the options are null.
    /// </summary>
    private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration()
    {
        Length = Length.Micrometer
    };

    private PlyFileReaderOptions readOptions;
    /// <summary>
    /// The read and write factors both start at 1 and change only through the option or unit
    /// setters.
    /// </summary>
    private float readLengthFactor;

    private PlyFileWriterOptions writeOptions;
    private float writeLengthFactor;

    #endregion Fields

    #region Constructor

    public PointsCloudPlyMapper()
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
        // This factor multiplies the stored coordinates on export in GetPointCoordinates.
        writeLengthFactor = (float)unitsConfiguration.LengthFactorToUnit();
    }
    public int GetPointsNumber(PlyFile inPlyFile)
    {
        // Requires Solid to be a PointsCloud, as SetSize creates when reading.
        return ((PointsCloud)inPlyFile.Solid).PointsNumber;
    }
    public void GetPointCoordinates(PlyFile inPlyFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA)
    {
        RenderingColoredVertex16 point = ((PointsCloud)inPlyFile.Solid).GetVertex(inPointIndex);
        outX = point.X * writeLengthFactor;
        outY = point.Y * writeLengthFactor;
        outZ = point.Z * writeLengthFactor;
        outR = point.R;
        outG = point.G;
        outB = point.B;
        outA = point.A;
    }

    public void SetReadOptions(PlyFileReaderOptions inOptions)
    {
        readOptions = inOptions;

        UnitsConfiguration unitsConfiguration = readOptions != null ? readOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
        readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit();
    }
    /// <summary>
    /// Replaces the read factor from a bare unit without touching readOptions; whichever of this
    /// and SetReadOptions runs last decides the factor.
    /// </summary>
    public void SetLengthUnit(Length inUnit)
    {
        UnitsConfiguration configuration = new UnitsConfiguration
        {
            Length = inUnit
        };
        readLengthFactor = (float)configuration.LengthFactorFromUnit();
    }
    public void SetSize(PlyFile inPlyFile, int inPointsNumber)
    {
        // Any previous solid is replaced, so this call must precede every SetPoint.
        PointsCloud pointsCloud = new PointsCloud(inPointsNumber);
        inPlyFile.Solid = pointsCloud;
    }
    public void SetPoint(PlyFile inPlyFile, int inPointIndex, float inX, float inY, float inZ)
    {
        // Vertex without colour: only the coordinates are given, scaled by readLengthFactor.
        RenderingColoredVertex16 point = new RenderingColoredVertex16(inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor);
        ((PointsCloud)inPlyFile.Solid).InsertPoint(inPointIndex, point);
    }
    public void SetPoint(PlyFile inPlyFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
    {
        RenderingColoredVertex16 point = new RenderingColoredVertex16(inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor, inR, inG, inB, inA);
        ((PointsCloud)inPlyFile.Solid).InsertPoint(inPointIndex, point);
    }
    public void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices)
    {
    }
    public void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices, byte inR, byte inG, byte inB, byte inA)
    {
    }
    public void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex)
    {
    }
    public void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex, byte inR, byte inG, byte inB, byte inA)
    {
    }
    public void EndRead(PlyFile inPlyFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
        bool limitDensity = readOptions != null ? readOptions.LimitDensity : false;
        // With no options, density is not limited and a fixed fallback maximum is passed to Split,
        // together with the cancellation token and the progress reporter.
        float maximumDensity = readOptions != null ? (float)readOptions.MaximumDensity : 0.000001f;
        ((PointsCloud)inPlyFile.Solid).Split(1, limitDensity, maximumDensity, inCancellationToken, inProgress);
    }

    #endregion Public methods
}
