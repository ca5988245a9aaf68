using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Core.Geometry
{
    /// <summary>
    /// Represent the definition of the front vector of the coordinate system.
    /// </summary>
    [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemFrontVector), typeof(Properties.Resources))]
    [DataContract]
    public enum CoordinateSystemFrontVector : byte
    {
        /// <summary>
        /// Return X, Y, Z base calculation.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemFrontVector_ParityEven), typeof(Properties.Resources))]
        [EnumMember]
        ParityEven = 0,

        /// <summary>
        /// Return X, Z, Y base calculation.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemFrontVector_ParityEvenNegative), typeof(Properties.Resources))]
        [EnumMember]
        ParityEvenNegative,

        /// <summary>
        /// Return X, Z, Y base calculation.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemFrontVector_ParityOdd), typeof(Properties.Resources))]
        [EnumMember]
        ParityOdd,

        /// <summary>
        /// Return X, Y, Z base calculation.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemFrontVector_ParityOddNegative), typeof(Properties.Resources))]
        [EnumMember]
        ParityOddNegative,

        /// <summary>Same as <see cref="ParityEven"/>.</summary>
        Y = ParityEven,

        /// <summary>Same as <see cref="ParityEvenNegative"/>.</summary>
        minusY = ParityEvenNegative,

        /// <summary>Same as <see cref="ParityOdd"/>.</summary>
        Z = ParityOdd,

        /// <summary>Same as <see cref="ParityOddNegative"/>.</summary>
        minusZ = ParityOddNegative,
    }
}
