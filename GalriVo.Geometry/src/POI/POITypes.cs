/*
 * Byte-backed serializable enum for IPOI.Type with two members, File (0) and Assembly (1). Each
 * has an image resource and a localised description.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.POI
{
   [DataContract]
   public enum POITypes : byte
   {
      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.types.file", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POITypes_File), typeof(Resources))]
      File,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.types.assembly", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POITypes_Assembly), typeof(Resources))]
      Assembly
   }
}
