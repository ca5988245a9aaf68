using GalriVo.Base;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur planProvider de droit globale et locale.
    /// </summary>
    public interface IPlaneProviderDisplay : IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La réference de plans fournit pour l'affichage.
        /// </summary>
        IPlaneProviderReference PlaneProviderReference
        {
            // Read-only here. It changes only through Set, which records the plane type and
            // whether the display is global or local together with it.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference de plan fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inPlane">La réference de plan fournit pour l'affichage.</param>
        /// <param name="inPlaneType">Le type de plan de la réference.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool Set(bool inGlobal, IPlaneProviderReference inPlane, ProvidedPlaneType inPlaneType);
        #endregion
    }
}
