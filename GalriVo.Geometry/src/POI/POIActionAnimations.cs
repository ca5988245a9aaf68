/*
 * Byte-backed serializable enum for IPOI.AnimationType: Play, PlayLoop and Stop. Each has an image
 * resource and a localised description, and their values follow declaration order, so Play is 0
 * and Stop is 2.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.POI
{
   [DataContract]
   public enum POIActionAnimations : byte
   {
      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionanimations.play", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionAnimations_Play), typeof(Resources))]
      Play,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionanimations.playloop", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionAnimations_PlayLoop), typeof(Resources))]
      PlayLoop,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionanimations.stop", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionAnimations_Stop), typeof(Resources))]
      Stop
   }
}
