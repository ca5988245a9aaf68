using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Core.Geometry
{
    /// <summary>
    /// Type of coordinate system.
    /// </summary>
    [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemType), typeof(Properties.Resources))]
    [DataContract]
    public enum CoordinateSystemType : byte
    {
        /// <summary>
        /// Right Handed
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemType_RightHanded), typeof(Properties.Resources))]
        [EnumMember]
        RightHanded = 0,

        /// <summary>
        /// Left Handed
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemType_LeftHanded), typeof(Properties.Resources))]
        [EnumMember]
        LeftHanded = 1,
    }
}
