/*
 * Adapts a LAS reader and writer to a PointsCloud held in LasFile.Solid. For reading,
 * SetReadOptions fixes the length factor, SetPointsNumber creates the cloud, SetPoint fills it
 * index by index and EndRead splits it. For writing, SetWriteOptions fixes the factor, and
 * GetPointsNumber and GetPointCoordinates read the cloud back. Coordinates are scaled by the
 * factor for that direction, and colours pass through unchanged.
 */
using System;
using System.Threading;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;
using GalriVo.Geometry.Clouds;
using GalriVo.Geometry.Meshes;
using GalriVo.RW.Las;

namespace GalriVo.RW.Geometry.Las;

/// <summary>
/// Importe fichier LAS
/// </summary>
public sealed class PointsCloudLasMapper : ILasMapper
{
    #region Fields

    /// <summary>
    /// Used whenever the options are null, giving a units configuration whose length unit is the
    /// micrometre.
    /// </summary>
    private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration()
    {
        Length = Length.Micrometer
    };

    private LasFileReaderOptions readOptions;
    /// <summary>
    /// Multiplies incoming coordinates; it stays 1 until SetReadOptions runs, so points set before
    /// that call are not scaled.
    /// </summary>
    private float readLengthFactor;

    private LasFileWriterOptions writeOptions;
    private float writeLengthFactor;

    #endregion Fields

    #region Constructor

    public PointsCloudLasMapper()
    {
        readOptions = null;
        readLengthFactor = 1f;

        writeOptions = null;
        writeLengthFactor = 1f;
    }

    #endregion Constructor

    #region Public methods

    public void SetWriteOptions(LasFileWriterOptions inOptions)
    {
        writeOptions = inOptions;

        UnitsConfiguration unitsConfiguration = writeOptions != null ? writeOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
        // Factor toward the file's unit, applied to every coordinate returned by
        // GetPointCoordinates.
        writeLengthFactor = (float)unitsConfiguration.LengthFactorToUnit();
    }
    public int GetPointsNumber(LasFile inLasFile)
    {
        // Assumes Solid is a PointsCloud; any other solid makes the cast throw.
        return ((PointsCloud)inLasFile.Solid).PointsNumber;
    }
    public void GetPointCoordinates(LasFile inLasFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA)
    {
        RenderingColoredVertex16 point = ((PointsCloud)inLasFile.Solid).GetVertex(inPointIndex);
        outX = point.X * writeLengthFactor;
        outY = point.Y * writeLengthFactor;
        outZ = point.Z * writeLengthFactor;
        outR = point.R;
        outG = point.G;
        outB = point.B;
        outA = point.A;
    }
    public void SetReadOptions(LasFileReaderOptions inOptions)
    {
        readOptions = inOptions;

        UnitsConfiguration unitsConfiguration = readOptions != null ? readOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
        readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit();
    }
    public void SetPointsNumber(LasFile inLasFile, int inPointsNumber)
    {
        PointsCloud pointsCloud = new PointsCloud(inPointsNumber);
        // Replaces whatever solid the file held with an empty cloud sized for the announced count,
        // so this call must come before any SetPoint.
        inLasFile.Solid = pointsCloud;
    }
    public void SetPoint(LasFile inLasFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
    {
        // Coordinates are scaled by readLengthFactor: with a factor of 2, an input X of 1.5 is
        // stored as 3.
        RenderingColoredVertex16 point = new RenderingColoredVertex16(inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor, inR, inG, inB, inA);
        ((PointsCloud)inLasFile.Solid).InsertPoint(inPointIndex, point);
    }
    public void EndRead(LasFile inLasFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
        bool limitDensity = readOptions != null ? readOptions.LimitDensity : false;
        // Without options, density is not limited and a fixed fallback maximum is passed; the
        // split then runs with cancellation and progress reporting.
        float maximumDensity = readOptions != null ? (float)readOptions.MaximumDensity : 0.000001f;
        ((PointsCloud)inLasFile.Solid).Split(1, limitDensity, maximumDensity, inCancellationToken, inProgress);
    }

    #endregion Public methods
}
