using System.Runtime.Serialization;

namespace GalriVo.Geometry.Textures
{
    //--------------------------------------------------------------------------
    // Définition
    //--------------------------------------------------------------------------

    /// <summary>
    /// Les modes de répétition d'une texture.
    /// </summary>
    [DataContract]
    public enum TextureWrapMode : byte
    {
        /// <summary>
        /// La texture est répétée.
        /// </summary>
        [EnumMember]
        Repeat = 0,
        /// <summary>
        /// La texture est bloquée sur ses bords.
        /// </summary>
        [EnumMember]
        Clamp = 1,
        /// <summary>
        /// La texture est répétée en miroir.
        /// </summary>
        [EnumMember]
        Mirror = 2,
        /// <summary>
        /// La texture est mise en miroir une seule fois.
        /// </summary>
        [EnumMember]
        MirrorOnce = 3
    }
}
