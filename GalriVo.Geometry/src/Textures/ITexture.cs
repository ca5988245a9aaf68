using GalriVo.Base.Editables;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Textures
{
    //--------------------------------------------------------------------------
    // Définition
    //--------------------------------------------------------------------------

    /// <summary>
    /// Le modèle d'une texture de la scène.
    /// </summary>
    public interface ITexture : ISceneObject, IPositioningFrameProvider, IWarningsProvider, IGoNearFrameProvider, ILayerRefProvider, IGeometryProvider
    {
        #region Méthodes
        /// <summary>
        /// Obtient les dimensions de la texture.
        /// </summary>
        /// <param name="outWidth">La largeur de la texture.</param>
        /// <param name="outHeight">La hauteur de la texture.</param>
        /// <returns><c>true</c> si les dimensions ont été obtenues, <c>false</c> sinon.</returns>
        bool TryGetTextureSize(out uint outWidth, out uint outHeight);
        #endregion
    }
}
