/*
 * Enumerates volume units as byte values, CubicMeter 0 and Liter 1, each carrying a resource name
 * string and a localisable description.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
    /// <summary>
    /// Defines a <see cref="Parameter"/> unit for volume.
    /// </summary>
    [DataContract]
    public enum Volume : byte
    {
        [Resource("GalriVo.Base.Images.volume.cubicmeters", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_CubicMeter), typeof(Resources))]
        [EnumMember]
        CubicMeter,
        /// <summary>
        /// Adding a unit after Liter keeps existing byte values unchanged, while inserting one
        /// before it would shift Liter.
        /// </summary>
        [Resource("GalriVo.Base.Images.volume.liters", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Liter), typeof(Resources))]
        [EnumMember]
        Liter
    }
}
