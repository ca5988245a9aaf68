/*
 * Byte-backed serializable enum naming the action a point of interest carries in IPOI.Action. It
 * has nine members, covering opening web pages and files, changing visibility, going to a
 * gathering place, animation and configurations. Each member pairs an image resource with a
 * localised description key, checked at compile time through nameof.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.POI
{
   [DataContract]
   public enum POIActions : byte
   {
      /// <summary>
      /// Values run 0 to 8 in declaration order. DataContract serialization writes member names, so
      /// renaming a member breaks stored text, while reordering changes the byte values.
      /// </summary>
      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.openwebpage", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_OpenWebPage), typeof(Resources))]
      OpenWebPage,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.openpdffile", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_OpenPDFFile), typeof(Resources))]
      OpenPDFFile,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.openimagefile", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_OpenImageFile), typeof(Resources))]
      OpenImageFile,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.openvideofile", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_OpenVideoFile), typeof(Resources))]
      OpenVideoFile,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.changevisibility", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_ChangeVisibility), typeof(Resources))]
      ChangeVisibility,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.gotogatheringplace", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_GoToGatheringPlace), typeof(Resources))]
      GoToGatheringPlace,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.animation", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_Animation), typeof(Resources))]
      Animation,

      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.configurations", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_Configurations), typeof(Resources))]
      Configurations,

      /// <summary>
      /// Declared last, so it takes value 8; adding new members after it keeps the existing values
      /// unchanged.
      /// </summary>
      [EnumMember]
      [Resource("GalriVo.Geometry.Images.poi.actions.openaudiofile", typeof(Resources))]
      [LocalisableDescription(nameof(Resources.POIActions_OpenAudioFile), typeof(Resources))]
      OpenAudioFile

   }
}
