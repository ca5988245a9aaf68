/*
 * Enumerates the humidity measures a parameter can use, with byte values 0 Absolute, 1 Relative
 * and 2 Specific.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
    /// <summary>
    /// Defines a <see cref="Parameter"/> unit for hygrometry.
    /// </summary>
    [DataContract]
    public enum Hygrometry : byte
    {
        /// <summary>
        /// Members are serialized by name via EnumMember, so renaming one changes DataContract
        /// output, while reordering changes only the byte value.
        /// </summary>
        [LocalisableDescription(nameof(Resources.Hygrometry_Absolute), typeof(Resources))]
        [EnumMember]
        Absolute,

        [LocalisableDescription(nameof(Resources.Hygrometry_Relative), typeof(Resources))]
        [EnumMember]
        Relative,

        [LocalisableDescription(nameof(Resources.Hygrometry_Specific), typeof(Resources))]
        [EnumMember]
        Specific,
    }
}
