/*
 * Serializable byte enum for how a mesh is drawn: shaded, shaded with edges, or edges only. The
 * enum and each member carry a localised description, and each member also names an image
 * resource.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Meshes
{
   /// <summary>
   /// With DataContract and EnumMember, members are serialized by name, so renaming Shaded,
   /// ShadedWithEdges or OnlyEdges changes the stored form. Reordering them changes their byte
   /// values 0 to 2.
   /// </summary>
   [DataContract]
   [LocalisableDescription( nameof( Resources.RenderingMode ), typeof( Resources ) )]
   public enum RenderingMode : byte
   {
      [EnumMember]
      [LocalisableDescription( nameof( Resources.RenderingMode_Shaded ), typeof( Resources ) )]
      [Resource( "GalriVo.Geometry.Images.renderingmode.shaded", typeof( Resources ) )]
      Shaded,

      [EnumMember]
      [LocalisableDescription( nameof( Resources.RenderingMode_ShadedWithEdges ), typeof( Resources ) )]
      [Resource( "GalriVo.Geometry.Images.renderingmode.shadedwithedges", typeof( Resources ) )]
      ShadedWithEdges,

      [EnumMember]
      [LocalisableDescription( nameof( Resources.RenderingMode_OnlyEdges ), typeof( Resources ) )]
      [Resource( "GalriVo.Geometry.Images.renderingmode.onlyedges", typeof( Resources ) )]
      OnlyEdges
   }
}
