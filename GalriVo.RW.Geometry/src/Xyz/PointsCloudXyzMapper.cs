/*
 * Moves point clouds between XYZ files and PointsCloud objects. On reading, SetReadOptions sets
 * the unit factor, and SetPointsNumber creates the cloud as the file's Solid. SetPoint then fills
 * each index, and EndRead splits the finished cloud. On writing, the point count and each point's
 * coordinates and colour are read back from that same Solid. Coordinates are scaled on the way in
 * and out, while colours pass through unchanged.
 */
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;
using GalriVo.Geometry.Clouds;
using GalriVo.Geometry.Meshes;
using GalriVo.RW.Xyz;
using System;
using System.Threading;

namespace GalriVo.RW.Geometry.Xyz
{
    public sealed class PointsCloudXyzMapper : IXyzMapper
    {
        /// <summary>
        /// Both factors start at 1, so coordinates pass through unscaled until the matching options
        /// call sets a factor.
        /// </summary>
        public PointsCloudXyzMapper ()
        {
            readOptions = null;
            readLengthFactor = 1;
            writeOptions = null;
            writeLengthFactor = 1;
        }

        public void SetWriteOptions (XyzFileWriterOptions inOptions)
        {
            writeOptions = inOptions;
            UnitsConfiguration unitsConfiguration = writeOptions != null ? writeOptions.GetUnitsConfiguration () : DefaultUnitsConfiguration;
            // Without options, the output unit is meters, and every written coordinate is
            // multiplied by this factor.
            writeLengthFactor = (float)unitsConfiguration.LengthFactorToUnit ();
        }

        public int GetPointsNumber (XyzFile inXyzFile)
        {
            PointsCloud pointsCloud = (PointsCloud)inXyzFile.Solid;
            return pointsCloud.PointsNumber;
        }

        public void GetPointCoordinates (XyzFile inXyzFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA)
        {
            PointsCloud pointsCloud = (PointsCloud)inXyzFile.Solid;
            RenderingColoredVertex16 vertex = pointsCloud.GetVertex (inPointIndex);
            // Converts internal coordinates to the output unit, while the colour channels are
            // copied unchanged.
            outX = vertex.X * writeLengthFactor;
            outY = vertex.Y * writeLengthFactor;
            outZ = vertex.Z * writeLengthFactor;
            outR = vertex.R;
            outG = vertex.G;
            outB = vertex.B;
            outA = vertex.A;
        }

        public void SetReadOptions (XyzFileReaderOptions inOptions)
        {
            readOptions = inOptions;
            UnitsConfiguration unitsConfiguration = readOptions != null ? readOptions.GetUnitsConfiguration () : DefaultUnitsConfiguration;
            // Without options, input is read as meters, and SetPoint multiplies each coordinate by
            // this factor.
            readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit ();
        }

        public void SetPointsNumber (XyzFile inXyzFile, int inPointsNumber)
        {
            // Creates the cloud sized for the count the reader reports. SetPoint casts Solid to
            // PointsCloud, so this must run first.
            PointsCloud pointsCloud = new PointsCloud (inPointsNumber);
            inXyzFile.Solid = pointsCloud;
        }

        public void SetPoint (XyzFile inXyzFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
        {
            // Coordinates are scaled into internal units; for example, x = 2 with a factor of
            // 0.001 becomes 0.002.
            RenderingColoredVertex16 renderingVertex16 = new RenderingColoredVertex16 (inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor, inR, inG, inB, inA);
            PointsCloud pointsCloud = (PointsCloud)inXyzFile.Solid;
            pointsCloud.InsertPoint (inPointIndex, renderingVertex16);
        }

        public void EndRead (XyzFile inXyzFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Without options, density limiting is off and the maximum density defaults to
            // 0.000001.
            bool extractRandomPoints = readOptions != null ? readOptions.LimitDensity : false;
            float maximumDensity = readOptions != null ? (float)readOptions.MaximumDensity : 0.000001f;
            PointsCloud pointsCloud = (PointsCloud)inXyzFile.Solid;
            // Split runs once, after all points are inserted, with a fixed first argument of 1.0
            // and the caller's cancellation token and progress reporter.
            pointsCloud.Split (1.0f, extractRandomPoints, maximumDensity, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Meter is the unit assumed when read or write options are null.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration ()
        {
            Length = Length.Meter
        };
        private XyzFileReaderOptions readOptions;
        private float readLengthFactor;
        private XyzFileWriterOptions writeOptions;
        private float writeLengthFactor;
    }
}
