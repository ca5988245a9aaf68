using GalriVo.Base.Editables;
using GalriVo.Core.Helpers;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Définition de l'interface de l'assistant d'affichage des sélection 3D
    /// </summary>
    public interface ISelection3DDisplayHelper : IHelper
    {
        #region Méthodes
        ///<summary>
        /// Crée et affiche la sélection passée en argument
        ///</summary>
        /// <param name="inSelection3D">La sélection qui doit s'afficher</param>
        /// <returns><c>true</c> si une sélection a effectivement été faite, <c>false</c> sinon</returns>
        bool CreateDisplay(ISelection3D inSelection3D);

        ///<summary>
        /// Supprime l'affichage de la sélection passée en argument
        ///</summary>
        /// <param name="inSelection3D">L'élement sélectionné qui doit être effacé</param>
        /// <returns><c>true</c> si une sélection a effectivement été dé-sélectionnée, <c>false</c> sinon</returns>
        bool DestroyDisplay(ISelection3D inSelection3D);
        #endregion
    }
}
