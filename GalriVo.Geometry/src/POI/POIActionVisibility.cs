/*
 * Byte-backed serializable enum for IPOI.VisibilityType, which sits next to
 * VisibilitySceneObjectList: ReverseVisibility, SetVisible and SetInvisible. Each has an image
 * resource and a localised description, and their values run 0 to 2 in declaration order.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.POI
{
   [DataContract]
   public enum POIActionVisibility : byte
   {
      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionvisiblity.reversevisibility", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionVisibility_ReverseVisibility), typeof(Resources))]
      ReverseVisibility,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionvisiblity.setvisible", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionVisibility_SetVisible), typeof(Resources))]
      SetVisible,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actionvisiblity.setinvisible", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActionVisibility_SetInvisible), typeof(Resources))]
      SetInvisible
   }
}
