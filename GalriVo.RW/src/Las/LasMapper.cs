using System;
using System.Threading;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// Mapper for Las file.
    /// </summary>
    internal class LasMapper : ILasMapper
    {
        /// <summary>
        /// Used when no options are given. It is centimetres, unlike the metre default of the
        /// options classes.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration { Length = Length.Centimeter };

        private LasFileReaderOptions readOptions;
        private LasFileWriterOptions writeOptions;
        private float readLengthFactor;
        private float writeLengthFactor;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public LasMapper()
        {
            readOptions = null;
            writeOptions = null;
            readLengthFactor = 1.0f;
            writeLengthFactor = 1.0f;
        }
        #endregion

        #region ILasMapper Members

        /// <summary>
        /// Sets the read options.
        /// </summary>
        /// <param name="inOptions">Read options.</param>
        public void SetReadOptions(LasFileReaderOptions inOptions)
        {
            readOptions = inOptions;

            // Passing null falls back to the centimetre configuration instead of keeping the
            // previous factor.
            UnitsConfiguration readUnitsConfiguration = readOptions != null ? readOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;

            // The factor converts from the chosen unit. It is narrowed to float to match the float
            // coordinates that SetPoint receives.
            readLengthFactor = (float)readUnitsConfiguration.LengthFactorFromUnit();
        }

        /// <summary>
        /// Sets the points number.
        /// </summary>
        /// <param name="inLasFile">Las file.</param>
        /// <param name="inPointsNumber">The number of points.</param>
        public void SetPointsNumber(LasFile inLasFile, int inPointsNumber)
        {
        }
        
        /// <summary>
        /// Sets a point coordinates
        /// </summary>
        /// <param name="inLasFile">Las file.</param>
        /// <param name="inPointIndex">The index of the point.</param>
        /// <param name="inX">X coordinates.</param>
        /// <param name="inY">Y coordinates.</param>
        /// <param name="inZ">Z coordinates.</param>
        /// <param name="inR">R coordinates.</param>
        /// <param name="inG">G coordinates.</param>
        /// <param name="inB">B coordinates.</param>
        /// <param name="inA">Alpha coordinates.</param>
        public void SetPoint(LasFile inLasFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
        {
        }
        
        /// <summary>
        /// Ends the read.
        /// </summary>
        /// <param name="inLasFile">Las file.</param>
        /// <param name="inCancellationToken">Cancellation token.</param>
        /// <param name="inProgress">Progress.</param>
        public void EndRead(LasFile inLasFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
        }

        /// <summary>
        /// Sets the write options.
        /// </summary>
        /// <param name="inOptions">Write options.</param>
        public void SetWriteOptions(LasFileWriterOptions inOptions)
        {
            writeOptions = inOptions;

            UnitsConfiguration writeUnitsConfiguration = writeOptions != null ? writeOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;

            // The write side uses the factor toward the unit, the opposite direction to the read
            // factor.
            writeLengthFactor = (float)writeUnitsConfiguration.LengthFactorToUnit();
        }

        /// <summary>
        /// Gets the points number.
        /// </summary>
        /// <param name="inLasFile">Las file.</param>
        /// <returns>The number of points.</returns>
        public int GetPointsNumber(LasFile inLasFile)
        {
            return 0;
        }
        
        /// <summary>
        /// Gets a point coordinates
        /// </summary>
        /// <param name="inLasFile">Las file.</param>
        /// <param name="inPointIndex">The index of the point.</param>
        /// <param name="outX">X coordinates.</param>
        /// <param name="outY">Y coordinates.</param>
        /// <param name="outZ">Z coordinates.</param>
        /// <param name="outR">R coordinates.</param>
        /// <param name="outG">G coordinates.</param>
        /// <param name="outB">B coordinates.</param>
        /// <param name="outA">Alpha coordinates.</param>
        public void GetPointCoordinates(LasFile inLasFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA)
        {
            outX = 1 * writeLengthFactor;
            outY = 1 * writeLengthFactor;
            outZ = 1 * writeLengthFactor;
            outR = 0;
            outG = 0;
            outB = 0;
            outA = 0;
        }
        #endregion
    }
}
