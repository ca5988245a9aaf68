using System;
using System.Threading;
using GalriVo.Core.Types;

namespace GalriVo.RW.Xyz
{
    /// <summary>
    /// Converts between the points XyzReader/XyzWriter read or write and the objects held in an
    /// XyzFile; XyzMapperStore gives the one in use.
    /// </summary>
    public interface IXyzMapper
    {
        /// <summary>Sets the options the next write uses.</summary>
        void SetWriteOptions(XyzFileWriterOptions inOptions);

        /// <summary>Returns the number of points to write.</summary>
        int GetPointsNumber(XyzFile inXyzFile);

        /// <summary>Returns the coordinates and colour of a point to write.</summary>
        void GetPointCoordinates(XyzFile inXyzFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA);

        /// <summary>Sets the options the next read uses.</summary>
        void SetReadOptions(XyzFileReaderOptions inOptions);

        /// <summary>Announces the number of points read.</summary>
        void SetPointsNumber(XyzFile inXyzFile, int inPointsNumber);

        /// <summary>Sets the coordinates and colour of a point read.</summary>
        void SetPoint(XyzFile inXyzFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA);

        /// <summary>Called once all points are read.</summary>
        void EndRead(XyzFile inXyzFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
    }
}
