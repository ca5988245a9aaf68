/*
 * Byte-backed serializable enum offering None, TwoLevels and ThreeLevels, each with a localised
 * description. The values follow declaration order (0, 1, 2), so reordering the members changes
 * their byte values.
 */
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Meshes
{
   [DataContract]
   public enum LodMode : byte
   {
      [EnumMember]
      [LocalisableDescription( nameof( Resources.LodMode_None ), typeof( Resources ) )]
      None,

      [EnumMember]
      [LocalisableDescription( nameof( Resources.LodMode_TwoLevels ), typeof( Resources ) )]
      TwoLevels,

      [EnumMember]
      [LocalisableDescription( nameof( Resources.LodMode_ThreeLevels ), typeof( Resources ) )]
      ThreeLevels,
   }
}
