using System;
using System.Threading;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;

namespace GalriVo.RW.Xyz
{
    /// <summary>
    /// This class maps the XYZ file into an XyzFile and vice versa.
    /// </summary>
    internal class XyzMapper : IXyzMapper
    {
        #region Constant

        /// <summary>
        /// Used when no options are set, which makes the unit factor the one for metres.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration 
            = new UnitsConfiguration() { Length = Length.Meter };

        #endregion

        #region Attributes
        
        private XyzFileReaderOptions readOptions;
        private XyzFileWriterOptions writeOptions;
        private float readLengthFactor;
        private float writeLengthFactor;

        #endregion
        
        #region Constructor / Destructor
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public XyzMapper()
        {
            readOptions = null;
            writeOptions = null;
            readLengthFactor = 1f;
            writeLengthFactor = 1f;
        }

        #endregion

        #region IMapper method implementations

        /// <summary>
        /// Sets the read options
        /// </summary>
        /// <param name="inOptions">Options</param>
        public void SetReadOptions(XyzFileReaderOptions inOptions)
        {
            readOptions = inOptions;
            UnitsConfiguration units = readOptions != null ? readOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
            // The factor converts from the file's unit and is only stored here; SetPoint does not
            // apply it.
            readLengthFactor = (float)units.LengthFactorFromUnit();
        }

        /// <summary>
        /// Save the number of points in the XyzFile in order to avoid successive reallocations.
        /// </summary>
        /// <param name="inXyzFile">XyzFile</param>
        /// <param name="inPointsNumber">Number of points</param>
        public void SetPointsNumber(XyzFile inXyzFile, int inPointsNumber)
        {
        }

        /// <summary>
        /// Stores a point in the XyzFile.
        /// </summary>
        /// <param name="inXyzFile">XyzFile</param>
        /// <param name="inPointIndex">Point index</param>
        /// <param name="inX">X coordinate</param>
        /// <param name="inY">Y coordinate</param>
        /// <param name="inZ">Z coordinate</param>
        /// <param name="inR">Red component of the color</param>
        /// <param name="inG">Green component of the color</param>
        /// <param name="inB">Blue component of the color</param>
        /// <param name="inA">Alpha component of the color</param>
        public void SetPoint(XyzFile inXyzFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
        {
        }

        /// <summary>
        /// Sets the write options
        /// </summary>
        /// <param name="inOptions">Options</param>
        public void SetWriteOptions(XyzFileWriterOptions inOptions)
        {
            writeOptions = inOptions;
            UnitsConfiguration units = writeOptions != null ? writeOptions.GetUnitsConfiguration() : DefaultUnitsConfiguration;
            // Called before GetPointCoordinates, whose outputs are scaled by this factor.
            writeLengthFactor = (float)units.LengthFactorToUnit();
        }

        /// <summary>
        /// Gets the number of points in the Xyz file.
        /// </summary>
        public int GetPointsNumber(XyzFile inXyzFile)
        {
            return 0;
        }

        /// <summary>
        /// Gets the XYZ coordinates and color of a point in the XyzFile.
        /// </summary>
        /// <param name="inXyzFile">XyzFile</param>
        /// <param name="inPointIndex">Point index</param>
        /// <param name="outX">X coordinate</param>
        /// <param name="outY">Y coordinate</param>
        /// <param name="outZ">Z coordinate</param>
        /// <param name="outR">Red component of the color</param>
        /// <param name="outG">Green component of the color</param>
        /// <param name="outB">Blue component of the color</param>
        /// <param name="outA">Alpha component of the color</param>
        public void GetPointCoordinates(XyzFile inXyzFile, int inPointIndex,
            out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA)
        {
            outX = 1f * writeLengthFactor;
            outY = 1f * writeLengthFactor;
            outZ = 1f * writeLengthFactor;
            outR = 0;
            outG = 0;
            outB = 0;
            outA = 0;
        }

        public void EndRead(XyzFile inXyzFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
        }
        #endregion
    }
}
