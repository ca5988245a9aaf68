using GalriVo.Base;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Définition d'une sélection 3D.
    /// </summary>
    /// <remarks>
    /// Contient l'objet sélectionné dans la scène, et sa référence.
    /// </remarks>
    public interface ISelection3D<out TReference> : ISelection3D where TReference : class, IReference
    {
        #region Champs
        /// <summary>
        /// Sélectionne une référence passée comme argument.
        /// </summary>
        TReference Reference
        {
            // Because TReference is covariant (out), an ISelection3D of a derived reference type
            // can be used where a base reference type is expected.
            get;
        }
        #endregion
    }
}
