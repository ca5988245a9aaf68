using System;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Configurations
{
    /// <summary>
    /// Possible filters when setting a configuration to a body.
    /// Every flag can be used individually or combined.
    /// Example : Kinematic | Visiblity will use visibility and kinematic states when setting a configuration.
    /// </summary>
    [DataContract()]
    [Flags()]
    public enum ApplyConfigurationStatesFilters
    {
        /// <summary>
        /// Each value is a distinct bit so filters can be OR-ed; None (zero) selects no state kind.
        /// </summary>
        [EnumMember()]
        None = 0x0,

        [EnumMember()]
        Visibility = 0x1,

        [EnumMember()]
        Kinematic = 0x2,

        [EnumMember()]
        Material = 0x4,

        /// <summary>
        /// Next flag value would be 0x10; reusing a bit would merge two filters.
        /// </summary>
        [EnumMember()]
        Positioning = 0x8
    }

    /// <summary>
    /// Describes a configuration reference.
    /// </summary>
    public interface IConfigurationReference : GalriVo.Base.Editables.IReference
    {
        /// <summary>
        /// Configuration referenced.
        /// </summary>
        Configuration Configuration { get; }
    }
}
