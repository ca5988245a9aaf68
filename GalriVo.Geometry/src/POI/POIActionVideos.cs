/*
 * Byte-backed serializable enum for IPOI.VideoType: Video, Video180 and Video360. Each has an
 * image resource and a localised description, and their values follow declaration order, so Video
 * is 0 and Video360 is 2.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.POI
{
   [DataContract]
   public enum POIActionVideos : byte
   {
      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionvideos.video", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionVideos_Video), typeof(Resources))]
      Video,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionvideos.video180", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionVideos_Video180), typeof(Resources))]
      Video180,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionvideos.video360", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionVideos_Video360), typeof(Resources))]
      Video360
   }
}
