using System.Runtime.Serialization;

namespace GalriVo.Base.Assets
{
    /// <summary>
    /// Indicates the library content type
    /// </summary>
    [DataContract]
    public enum LibraryContentType : byte
    {
        /// <summary>
        /// The library contains shapes materials
        /// </summary>
        [EnumMember]
        Material,
        /// <summary>
        /// The library contains texture images
        /// </summary>
        [EnumMember]
        Texture,
        /// <summary>
        /// The library contains files
        /// </summary>
        [EnumMember]
        File,
        /// <summary>
        /// The library contains file templates
        /// </summary>
        [EnumMember]
        TemplateFile,
        /// <summary>
        /// The library contains snap location markers
        /// </summary>
        [EnumMember]
        Marker
    }
}
