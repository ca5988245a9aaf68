using GalriVo.Base;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur axe provider de droit globale et locale.
    /// </summary>
    public interface IAxisProviderDisplay : IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La réference d'axe fournit pour l'affichage.
        /// </summary>
        IAxisProviderReference AxisProviderReference
        {
            // Read-only here. It changes only through Set, which also records the axis type and
            // whether the display is global or local.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference d'axe fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inAxis">La réference d'axe fournit pour l'affichage.</param>
        /// <param name="inAxisType">Le type d'axe de la réference.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool Set(bool inGlobal, IAxisProviderReference inAxis, ProvidedAxisType inAxisType);
        #endregion
    }
}
