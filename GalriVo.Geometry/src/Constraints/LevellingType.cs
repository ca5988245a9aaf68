/*
 * Data-contract enum of the two levelling modes used by the levelling macro action, each carrying
 * a localisable description key and an image resource name from Resources.
 */
using System.Runtime.Serialization;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Providers;
using GalriVo.Core.Attributes;
using GalriVo.Base.Attributes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Constraints
{
    [DataContract]
    public enum LevellingType
    {
        /// <summary>
        /// EnumMember makes the data contract serializer write the member name, so renaming a
        /// member changes stored data even though the explicit numbers stay 0 and 1.
        /// </summary>
        [EnumMember]
        [LocalisableDescription("LevellingType_Horizontal", typeof(Resources))]
        [Resource("GalriVo.Geometry.Images.constraint.horizontal", typeof(Resources))]
        Horizontal = 0,

        [EnumMember]
        [LocalisableDescription("LevellingType_Vertical", typeof(Resources))]
        [Resource("GalriVo.Geometry.Images.constraint.vertical", typeof(Resources))]
        Vertical = 1
    }
}
