/*
 * Enumerates mass units as byte values, Kilogram 0 and Pound 1, each serialized by name and
 * labelled from a Resources key checked via nameof.
 */
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
    /// <summary>
    /// Defines a <see cref="Parameter"/> unit for mass.
    /// </summary>
    [DataContract]
    public enum Mass : byte
    {
        [LocalisableDescription(nameof(Resources.Global_Kilogram), typeof(Resources))]
        [EnumMember]
        Kilogram,
        [LocalisableDescription(nameof(Resources.Global_Pound), typeof(Resources))]
        [EnumMember]
        Pound,
    }
}
