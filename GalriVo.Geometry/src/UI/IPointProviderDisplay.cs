using GalriVo.Base;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur pointProvider de droit globale et locale.
    /// </summary>
    public interface IPointProviderDisplay : IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La réference de point fournit pour l'affichage.
        /// </summary>
        IPointProviderReference PointProviderReference
        {
            // Read-only here. It changes only through Set, which records the point type alongside
            // the reference and the global or local choice.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference de point fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inPoint">La réference de point fournit pour l'affichage.</param>
        /// <param name="inPointType">Le type de point de la réference.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool Set(bool inGlobal, IPointProviderReference inPoint, ProvidedPointType inPointType);
        #endregion
    }
}
