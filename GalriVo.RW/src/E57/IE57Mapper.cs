using System;
using System.Threading;
using GalriVo.Base.Geometry;
using GalriVo.Core.Types;

namespace GalriVo.RW.E57
{
    /// <summary>
    /// Receives what ImportE57 reads from an E57 file: the number of points, the pose of the
    /// scans, then each point; E57MapperStore gives the one in use.
    /// </summary>
    public interface IE57Mapper
    {
        /// <summary>Sets the options the next read uses.</summary>
        void SetReadOptions(E57FileReaderOptions inOptions);

        /// <summary>Sets the frame the points are given in (the pose of the scan).</summary>
        void SetTransform(E57File inE57File, Frame inTransform);

        /// <summary>Announces the number of points; called before any other per-file call.</summary>
        void SetPointsNumber(E57File inE57File, int inPointsNumber);

        /// <summary>Sets the coordinates and colour of a point (inA = 255 when the file has no alpha).</summary>
        void SetPoint(E57File inE57File, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA);

        /// <summary>Called once all points are read.</summary>
        void EndRead(E57File inE57File, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
    }
}
