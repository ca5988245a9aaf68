using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Helpers;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.UI;
using System.Collections.Generic;

namespace GalriVo.Geometry.Shapes
{
    //--------------------------------------------------------------------------
    // Définition
    //--------------------------------------------------------------------------


    /// <summary>
    /// Le modèle d'une forme pouvant être retrouvé par la partition de ses faces.
    /// </summary>
    public interface IWithFacesShape : IShape, IGeometricalInformationsProvider, INearestPlaneProvider, IFacesContainer
    {
        #region Propriétés
        ///<summary>Les faces de la forme.</summary>
        List<Face> FaceList
        {
            // Implementations search these faces for every nearest edge, point, direction, plane,
            // axis or frame, so the list holds the shape's whole partition into faces. Replacing
            // it through the setter changes which elements later lookups can return.
            get;
            // Setting a new list leaves references already handed out pointing at the old faces.
            // Those references carry information meant to find the element again identically, so
            // they may no longer resolve.
            set;
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Calcul les coordonnées de l'endroit le plus près dans la géométries de la forme du point passé en argument, ainsi que la référence de l'élément de la forme les plus proche de l'emplacement cherché.
        /// </summary>
        /// <param name="inOwner">La forme propriétaire.</param>
        /// <param name="inPoint">Le point "au près" duquel on veut chercher.</param>
        /// <param name="inDistance">La distance maximale à a un point du bords de l'objet jusqu'à son centre pour considérer que le point cliqué se trouve sur le bord de l'objet</param>
        /// <param name="inFaceId">L'indix de la face sur laquelle on cherche l'arête à trouver. -2 si l'on cherche la plus "au près" de toute les arêtes de la forme.</param>
        /// <param name="outReference">La référence de l'arête la plus proche du point passé en argument, modifiée pour avoir toutes les informations pour la retrouver à l'identique. Retourne null si aucune référence n'a été trouvé. Dans ce cas, le point passé en entré est retourné inchangé.</param>
        /// <returns><c>true</c> si la référence a été trouvé, <c>false</c> sinon.</returns>
        bool TryGetNearestEdgeProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IEdgeProviderReference outReference);

        /// <summary>
        /// Calcul les coordonnées de l'endroit le plus près dans la géométries de la forme du point passé en argument, ainsi que la référence de l'élément de la forme les plus proche de l'emplacement cherché.
        /// </summary>
        /// <param name="inOwner">La forme propriétaire.</param>
        /// <param name="inHit">Visée en 3D de l'utilisateur contenant la position dans la géométries du point le plus près, et l'élément ou le point se trouve.</param>
        /// <param name="inDistance">La distance maximale à a un point du bords de l'objet jusqu'à son centre pour considérer que le point cliqué se trouve sur le bord de l'objet</param>
        /// <param name="outReference">La référence de l'arête la plus proche du point passé en argument, modifiée pour avoir toutes les informations pour la retrouver à l'identique. Retourne null si aucune référence n'a été trouvé. Dans ce cas, le point passé en entré est retourné inchangé.</param>
        /// <returns><c>true</c> si la référence a été trouvé, <c>false</c> sinon.</returns>
        bool TryGetNearestPointProvider(IWithFacesShape inOwner, UI.Hit inHit, double inDistance, out IPointProviderReference outReference);

        /// <summary>
        /// Calcul les coordonnées de l'endroit le plus près dans la géométries de la forme du point passé en argument, ainsi que la référence de l'élément de la forme les plus proche de l'emplacement cherché.
        /// </summary>
        /// <param name="inOwner">La forme propriétaire.</param>
        /// <param name="inPoint">Le point "au près" duquel on veut chercher.</param>
        /// <param name="inDistance">La distance maximale à a un point du bords de l'objet jusqu'à son centre pour considérer que le point cliqué se trouve sur le bord de l'objet</param>
        /// <param name="inFaceId">L'indix de la face sur laquelle on cherche le point à trouver. -2 si l'on cherche le plus "au près" de tout les point de la forme.</param>
        /// <param name="outReference">La référence du point le plus proche du point passé en argument, modifiée pour avoir toutes les informations pour la retrouver à l'identique. Retourne null si aucune référence n'a été trouvé. Dans ce cas, le point passé en entré est retourné inchangé.</param>
        /// <returns><c>true</c> si la référence a été trouvé, <c>false</c> sinon.</returns>
        bool TryGetNearestPointProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IPointProviderReference outReference);

        /// <summary>
        /// Calcul les coordonnées de l'endroit le plus près dans la géométries de la forme du point passé en argument, ainsi que la référence de l'élément de la forme les plus proche de l'emplacement cherché.
        /// </summary>
        /// <param name="inOwner">La forme propriétaire.</param>
        /// <param name="inPoint">Le point "au près" duquel on veut chercher.</param>
        /// <param name="inDistance">La distance maximale à a un point du bords de l'objet jusqu'à son centre pour considérer que le point cliqué se trouve sur le bord de l'objet</param>
        /// <param name="inFaceId">L'indix de la face sur laquelle on cherche la direction à trouver. -2 si l'on cherche la plus "au près" de toute les directions de la forme.</param>
        /// <param name="outReference">La référence de la direction la plus proche du point passé en argument, modifiée pour avoir toutes les informations pour la retrouver à l'identique. Retourne null si aucune référence n'a été trouvé. Dans ce cas, le point passé en entré est retourné inchangé.</param>
        /// <returns><c>true</c> si la référence a été trouvé, <c>false</c> sinon.</returns>
        bool TryGetNearestDirectionProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IDirectionProviderReference outReference);

        /// <summary>
        /// Calcul les coordonnées de l'endroit le plus près dans la géométries de la forme du point passé en argument, ainsi que la référence de l'élément de la forme les plus proche de l'emplacement cherché.
        /// </summary>
        /// <param name="inOwner">La forme propriétaire.</param>
        /// <param name="inPoint">Le point "au près" duquel on veut chercher.</param>
        /// <param name="inDistance">La distance maximale à a un point du bords de l'objet jusqu'à son centre pour considérer que le point cliqué se trouve sur le bord de l'objet</param>
        /// <param name="inFaceId">L'indix de la face sur laquelle on cherche le plan à trouver. -2 si l'on cherche la plus "au près" de tout les plans de la forme.</param>
        /// <param name="outReference">La référence du plan le plus proche du point passé en argument, modifiée pour avoir toutes les informations pour la retrouver à l'identique. Retourne null si aucune référence n'a été trouvé. Dans ce cas, le point passé en entré est retourné inchangé.</param>
        /// <returns><c>true</c> si la référence a été trouvé, <c>false</c> sinon.</returns>
        bool TryGetNearestPlaneProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IPlaneProviderReference outReference);

        /// <summary>
        /// Calcul les coordonnées de l'endroit le plus près dans la géométries de la forme du point passé en argument, ainsi que la référence de l'élément de la forme les plus proche de l'emplacement cherché.
        /// </summary>
        /// <param name="inOwner">La forme propriétaire.</param>
        /// <param name="inPoint">Le point "au près" duquel on veut chercher.</param>
        /// <param name="inDistance">La distance maximale à a un point du bords de l'objet jusqu'à son centre pour considérer que le point cliqué se trouve sur le bord de l'objet</param>
        /// <param name="inFaceId">L'indix de la face sur laquelle on cherche l'axe à trouver. -2 si l'on cherche la plus "au près" de tout les axes de la forme.</param>
        /// <param name="outReference">La référence de l'axe le plus proche du point passé en argument, modifiée pour avoir toutes les informations pour la retrouver à l'identique. Retourne null si aucune référence n'a été trouvé. Dans ce cas, le point passé en entré est retourné inchangé.</param>
        /// <returns><c>true</c> si la référence a été trouvé, <c>false</c> sinon.</returns>
        bool TryGetNearestAxisProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IAxisProviderReference outReference);

        /// <summary>
        /// Calcul les coordonnées de l'endroit le plus près dans la géométries de la forme du point passé en argument, ainsi que la référence de l'élément de la forme les plus proche de l'emplacement cherché.
        /// </summary>
        /// <param name="inOwner">La forme propriétaire.</param>
        /// <param name="inPoint">Le point "au près" duquel on veut chercher.</param>
        /// <param name="inDistance">La distance maximale à a un point du bords de l'objet jusqu'à son centre pour considérer que le point cliqué se trouve sur le bord de l'objet</param>
        /// <param name="inFaceId">L'indix de la face sur laquelle on cherche le repère à trouver. -2 si l'on cherche la plus "au près" de tout les repères de la forme.</param>
        /// <param name="outReference">La référence du repère le plus proche du point passé en argument, modifiée pour avoir toutes les informations pour la retrouver à l'identique. Retourne null si aucune référence n'a été trouvé. Dans ce cas, le point passé en entré est retourné inchangé.</param>
        /// <returns><c>true</c> si la référence a été trouvé, <c>false</c> sinon.</returns>
        bool TryGetNearestFrameProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IFrameProviderReference outReference);

        /// <summary>
        /// Retourne la Face plane, dans la forme, la plus proche (non null) dont la normale au point le plus proche, sur la face, du point passé en argument n'est pas différente d'un angle de plus de celui passé en argument.
        /// </summary>
        /// <param name="inPoint">La position relativement au plan peut étre calculée. Sa valeur n'est pas modifié.</param>
        /// <param name="inNormal">La normale qui ne peux pas différer d'un angle plus grand que inAngleMax.</param> 
        /// <param name="inAngleMax">L'angle maximal entre la normale de la face et inNormal.</param>
        /// <returns>La Face plane la plus près (non null) dont la normale au point le plus près n'est pas différente plus de inAngleMax de inNormal. Retourne null si aucune face ne correspond.</returns>
        Face TryGetNearestPlanarFace(Base.Geometry.Point inPoint, Base.Geometry.Vector inNormal, double inAngleMax);
        #endregion
    }
}
