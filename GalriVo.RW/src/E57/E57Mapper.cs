/*
 * Receives parsed E57 data during import, keeping the read options and a length scale factor
 * derived from them. SetReadOptions stores the options and converts their length unit into a float
 * factor. When the options are null, it uses the default unit instead. Until SetReadOptions is
 * called, the factor is 1.
 */
using System;
using System.Threading;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;

namespace GalriVo.RW.E57
{
    internal class E57Mapper : IE57Mapper
    {
        /// <summary>
        /// default(Length) is the enum's zero member, whichever unit that is.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration { Length = default(Length) };

        E57FileReaderOptions readOptions;
        float readLengthFactor;

        public E57Mapper()
        {
            readOptions = null;
            readLengthFactor = 1.0f;
        }

        public void SetReadOptions(E57FileReaderOptions inOptions)
        {
            readOptions = inOptions;
            UnitsConfiguration unitsConfiguration
                = readOptions != null
                ? readOptions.GetUnitsConfiguration()
                : DefaultUnitsConfiguration;
            // Narrowed to float, so a factor such as 0.001 becomes the nearest float, about
            // 0.0010000000475.
            readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit();
        }

        public void SetTransform(E57File inE57File, Frame inTransform)
        {
        }

        public void SetPointsNumber(E57File inE57File, int inPointsNumber)
        {
        }

        public void SetPoint(E57File inE57File, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
        {
        }

        public void EndRead(E57File inE57File, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
        }
    }
}
