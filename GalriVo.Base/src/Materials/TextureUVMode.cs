using System.Runtime.Serialization;

namespace GalriVo.Base.Materials
{
    /// <summary>
    /// Texture UV mode enumeration
    /// </summary>
    [DataContract]
    public enum TextureUVMode : byte
    {
        /// <summary>
        /// Automatic
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.texture.uvmode.automatic", typeof(Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescriptionAttribute("TextureUVMode_Automatic", typeof(Properties.Resources))]
        [EnumMember]
        Automatic = 0,

        /// <summary>
        /// From model
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.texture.uvmode.frommodel", typeof(Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescriptionAttribute("TextureUVMode_FromModel", typeof(Properties.Resources))]
        [EnumMember]
        FromModel = 1,

        /// <summary>
        /// From the UV coordinates of the mesh
        /// </summary>
        [EnumMember]
        UV = 2,

        /// <summary>
        /// Planar projection
        /// </summary>
        [EnumMember]
        Planar = 3
    }
}
