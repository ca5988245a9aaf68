/*
 * Quarter-turn texture rotations stored as a byte: the value counts 90-degree steps, so Rot270 is
 * 3 and 3 × 90 = 270; members serialize by name through the data contract.
 */
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Materials
{
    [DataContract]
    public enum TextureOrientation : byte
    {
        [LocalisableDescription("TextureOrientation_Rot0", typeof(Resources))]
        [EnumMember]
        Rot0 = 0,

        [LocalisableDescription("TextureOrientation_Rot90", typeof(Resources))]
        [EnumMember]
        Rot90 = 1,

        [LocalisableDescription("TextureOrientation_Rot180", typeof(Resources))]
        [EnumMember]
        Rot180 = 2,

        [LocalisableDescription("TextureOrientation_Rot270", typeof(Resources))]
        [EnumMember]
        Rot270 = 3
    }
}
