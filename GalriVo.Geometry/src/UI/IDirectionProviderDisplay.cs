using GalriVo.Base;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur directionProvider de droit globale et locale.
    /// </summary>
    public interface IDirectionProviderDisplay : IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La reference de directions fournit pour l'affichage.
        /// </summary>
        IDirectionProviderReference DirectionProviderReference
        {
            // Read-only here. It changes only through Set, which records the direction type and
            // whether the display is global or local together with it.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference dea direction fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inDirection">La réference de direction fournit pour l'affichage.</param>
        /// <param name="inDirectionType">Le type de direction de la réference.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool Set(bool inGlobal, IDirectionProviderReference inDirection, ProvidedDirectionType inDirectionType);
        #endregion
    }
}
