using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace GalriVo.Base.Editables
{
    #region Enum

    /// <summary>
    /// Modifications of properties.
    /// </summary>
    public enum PropertyModifications
    {
        Created = 1,
        Read = 2,
        BoundsSize = 8,
        BoundsPosition = 16,
        BoundsSizeComputable = 32,
        Circle = 64,
        NameLabelAttributes = 128,
        BrowsableAttribute = 256,
        CategoryAttribute = 512,
        DisplayNameAttribute = 1024,
        DescriptionAttribute = 2048,
        ImageAttributeAttribute = 4096,
        Position = 8192,
        Points = 16384,
        Colors = 32768,
        Labels = 65536,
        Meshes = 131072,
        Operations = 262144,
        Shape = 1048576,
        Text = 2097152,
        Element = 4194304
    }
    #endregion

    #region Methods

    /// <summary>
    /// Property modifications extensions functions.
    /// </summary>
    public static class PropertyModificationsExtensions
    {
        /// <summary>
        /// Return true if contains inToCheck.
        /// </summary>
        /// <param name="inPropertyModifications">this.</param>
        /// <param name="inToCheck">Element to check.</param>
        /// <returns>True or false.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this PropertyModifications inPropertyModifications, PropertyModifications inToCheck)
        {
            // Each member is a single bit, so values combine with |. With Position|Points,
            // Contains(Points) is TRUE, but Contains(Points|Colors) is FALSE because every bit of
            // inToCheck must be set.
            return (inPropertyModifications & inToCheck) == inToCheck;
        }
    }

    #endregion
}
