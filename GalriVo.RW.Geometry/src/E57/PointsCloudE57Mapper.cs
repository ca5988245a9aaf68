using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;
using GalriVo.Geometry.Clouds;
using GalriVo.Geometry.Meshes;
using GalriVo.RW.E57;
using System;
using System.Threading;

namespace GalriVo.RW.Geometry.E57
{
    /// <summary>
    /// Mapper to create PointsCloud from GalriVo.RW.E57.NativeMappedE57File.
    /// </summary>
    public sealed class PointsCloudE57Mapper : IE57Mapper
    {
        /// <summary>
        /// Used when no read options are given, so coordinates are taken as metres.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration() { Length = Length.Meter };
        private E57FileReaderOptions readOptions;
        /// <summary>
        /// Scale from the file's length unit to the model unit, multiplied into every coordinate in
        /// SetPoint; it stays 1 until SetReadOptions is called.
        /// </summary>
        private float readLengthFactor;

        /// <summary>
        /// Initialize a new instance of PointsCloudE57Mapper.
        /// </summary>
        public PointsCloudE57Mapper()
        {
            readOptions = null;
            readLengthFactor = 1;
        }

        /// <summary>
        /// Define read options
        /// </summary>
        /// <param name="inOptions"> read options</param>
        public void SetReadOptions(E57FileReaderOptions inOptions)
        {
            readOptions = inOptions;
            // With null options the metre default applies, so passing null resets the factor.
            UnitsConfiguration lUnitConfig = readOptions != null ? readOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
            readLengthFactor = (float)lUnitConfig.LengthFactorFromUnit();
        }

        /// <summary>
        /// Occurs right after getting the transform from the e57 file.
        /// </summary>
        /// <param name="inE57File"> the e57 file read.</param>
        /// <param name="inTransform"> teh transform read.</param>
        public void SetTransform(E57File inE57File, Frame inTransform)
        {
            ((PointsCloud)inE57File.Solid).SetFrameRaw(new GalriVo.Geometry.BasicFrameRef(inTransform));
        }

        /// <summary>
        /// Occurs right after getting the points number.
        /// </summary>
        /// <param name="inE57File"> the e57 file being read.</param>
        /// <param name="inPointsNumber"> the points number.</param>
        public void SetPointsNumber(E57File inE57File, int inPointsNumber)
        {
            // SetPointsNumber must run before SetTransform, SetPoint and EndRead, which all cast
            // Solid to PointsCloud.
            PointsCloud lPointsCloud = new PointsCloud(inPointsNumber);
            inE57File.Solid = lPointsCloud;
        }

        /// <summary>
        /// Occurs after getting a point.
        /// </summary>
        /// <param name="inE57File"> the e57 file being read.</param>
        /// <param name="inPointIndex"> the point index in  the e57.</param>
        /// <param name="inX"> X coordinate</param>
        /// <param name="inY"> Y coordinate</param>
        /// <param name="inZ"> Z coordinate</param>
        /// <param name="inR"> R component of color</param>
        /// <param name="inG"> G component of color</param>
        /// <param name="inB"> B component of color</param>
        /// <param name="inA"> A component of color (if not used, inA = 255)</param>
        public void SetPoint(E57File inE57File, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
        {
            // The scaling is done in float, so very large coordinates lose precision.
            RenderingColoredVertex16 lPoint = new RenderingColoredVertex16(inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor, inR, inG, inB, inA);
            ((PointsCloud)inE57File.Solid).InsertPoint(inPointIndex, lPoint);
        }

        /// <summary>
        /// The e57 was read.
        /// </summary>
        /// <param name="inE57File"> the e57 file being read.</param>
        /// <param name="inCancellationToken"> A cancellation token.</param>
        /// <param name="inProgress"> an object to give progress information during the process.</param>
        public void EndRead(E57File inE57File, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Without read options density is not limited; the 0.000001 maximum is passed only for
            // completeness.
            bool lLimitDensity = readOptions != null ? readOptions.LimitDensity : false;
            float lMaximumDensity = readOptions != null ? (float)readOptions.MaximumDensity : 0.000001f;
            ((PointsCloud)inE57File.Solid).Split(1, lLimitDensity, lMaximumDensity, inCancellationToken, inProgress);
        }
    }
}
