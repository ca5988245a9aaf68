using GalriVo.Base;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Interface pour tout les objets qui peuvent montrer leur faceProvider de droit globale et locale.
    /// </summary>
    public interface IFaceProviderDisplay : IProviderDisplay
    {
        #region "Champs"
        /// <summary>
        /// La réference de faces fournit pour l'affichage.
        /// </summary>
        IFaceProviderReference FaceProviderReference
        {
            // Read-only here. Like the edge display, the face Set takes no type argument, only the
            // global or local choice and the reference.
            get;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Détermine la réference de face fournit pour l'affichage.
        /// </summary>
        /// <param name="inGlobal"><c>true</c> si l'affichage est global, <c>false</c> si l'affichage est local.</param>
        /// <param name="inFace">La réference de face fournit pour l'affichage.</param>
        /// <returns>
        /// <c>true</c> Si l'affichage a été modifié, <c>false</c> sinon.
        /// </returns>
        bool Set(bool inGlobal, IFaceProviderReference inFace);
        #endregion
    }
}
