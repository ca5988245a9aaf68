using GalriVo.Base;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur edgeProvider de droit globale et locale.
    /// </summary>
    public interface IEdgeProviderDisplay : IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La réference d'arête fournit pour l'affichage.
        /// </summary>
        IEdgeProviderReference EdgeProviderReference
        {
            // Read-only here. The edge Set takes no edge type, unlike the axis, direction, plane,
            // point and frame displays.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference d'arête fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inEdge">La réference d'arête fournit pour l'affichage.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool Set(bool inGlobal, IEdgeProviderReference inEdge);
        #endregion
    }
}
