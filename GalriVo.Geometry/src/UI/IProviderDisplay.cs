using GalriVo.Base.Editables;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur Provider.
    /// </summary>
    public interface IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La réference fournit pour l'affichage.
        /// </summary>
        IProviderReference ProviderReference
        {
            // The untyped base reference. Each typed display also exposes the same element through
            // its own typed property.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference de provider fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inProviderReference">La réference de provider fournit pour l'affichage.</param>
        /// <param name="inProviderType">Le type de provider de la réference.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool SetProviderReference(bool inGlobal, IProviderReference inProviderReference, int inProviderType);
        #endregion
    }
}
