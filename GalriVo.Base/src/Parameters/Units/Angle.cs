/*
 * Enumerates the angle units a parameter can use, stored as a byte with Degree 0 and Radian 1.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
    /// <summary>
    /// Defines a <see cref="Parameter"/> unit for angle.
    /// </summary>
    [DataContract]
    public enum Angle : byte
    {
        /// <summary>
        /// The Resource string here is a literal the compiler does not check, unlike the nameof key
        /// below it.
        /// </summary>
        [Resource("GalriVo.Base.Images.angle.degrees", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Degree), typeof(Resources))]
        [EnumMember]
        Degree,

        [Resource("GalriVo.Base.Images.angle.radians", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Radian), typeof(Resources))]
        [EnumMember]
        Radian,
    }
}
