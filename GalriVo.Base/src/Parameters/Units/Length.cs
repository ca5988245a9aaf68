/*
 * Enumerates length units as byte values, Millimeter 0 through Micrometer 5, and adds alternative
 * names that reuse existing values rather than creating new ones.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
	/// <summary>
	/// Defines a <see cref="Parameter"/> unit for length.
	/// </summary>
    [DataContract]
    public enum Length : byte
    {
        [Resource("GalriVo.Base.Images.length.millimeter", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Millimeter), typeof(Resources))]
        [EnumMember]
        Millimeter,

        [Resource("GalriVo.Base.Images.length.meter", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Meter), typeof(Resources))]
        [EnumMember]
        Meter,

        [Resource("GalriVo.Base.Images.length.inch", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Inch), typeof(Resources))]
        [EnumMember]
        Inch,

        [Resource("GalriVo.Base.Images.length.foot", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Foot), typeof(Resources))]
        [EnumMember]
        Foot,

        /// <summary>
        /// Centimeter and Micrometer carry no description or image attribute, unlike the four units
        /// above.
        /// </summary>
        [EnumMember]
        Centimeter,

        [EnumMember]
        Micrometer,

        // Other spellings callers use.
        m = Meter,
        /// <summary>
        /// An alias shares its target's value, so Metre == Meter is true, and ToString on that
        /// value may return any of the names that share it.
        /// </summary>
        Metre = Meter,
        MilliMeter = Millimeter,
        Mm = Millimeter
    }
}
