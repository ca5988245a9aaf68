/*
 * Enumerates the area units a parameter can use as byte values 0 to 3 in declaration order, each
 * labelled by a localisable description.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
    /// <summary>
    /// Defines a <see cref="Parameter"/> unit for area.
    /// </summary>
    [DataContract]
    public enum Area : byte
    {
        /// <summary>
        /// The description key comes from nameof, so removing Global_SquareMillimeter from
        /// Resources breaks the build rather than the label.
        /// </summary>
        [LocalisableDescription(nameof(Resources.Global_SquareMillimeter), typeof(Resources))]
        [EnumMember]
        SquareMillimeter,

        [LocalisableDescription(nameof(Resources.Global_SquareMeter), typeof(Resources))]
        [EnumMember]
        SquareMeter,

        [LocalisableDescription(nameof(Resources.Global_SquareInch), typeof(Resources))]
        [EnumMember]
        SquareInch,

        [LocalisableDescription(nameof(Resources.Global_SquareFoot), typeof(Resources))]
        [EnumMember]
        SquareFoot
    }
}
