using GalriVo.Base;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur frameProvider de droit globale et locale.
    /// </summary>
    public interface IFrameProviderDisplay : IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La réference de repère fournit pour l'affichage.
        /// </summary>
        IFrameProviderReference FrameProviderReference
        {
            // Read-only here. It changes only through Set, which records the frame type alongside
            // the reference and the global or local choice.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference de repère fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inFrame">La réference de repère fournit pour l'affichage.</param>
        /// <param name="inFrameType">Le type de repère de la réference.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool Set(bool inGlobal, IFrameProviderReference inFrame, ProvidedFrameType inFrameType);
        #endregion
    }
}
