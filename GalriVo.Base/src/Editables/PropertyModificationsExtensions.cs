using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace GalriVo.Base.Editables
{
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
