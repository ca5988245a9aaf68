using GalriVo.Base.Editables;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Surfaces
{
    //--------------------------------------------------------------------------
    // Définition
    //--------------------------------------------------------------------------

    /// <summary>
    /// L'interface permettant de configurer un polylineChecker et de décomposer la face en portion polyline.
    /// </summary>
    public interface IPolylineChecker
    {
        //----------------------------------------------------------------------
        // Méthodes
        //----------------------------------------------------------------------

        /// <summary>
        /// Méthode permettant de configurer la valeur du pas en x or y de la grille pour décomposer la face en portions polylines.
        /// </summary>
        /// <param name="inCurve">La courbe passé en paramètre.</param>
        /// <param name="inPoint1">Les coordonnés d extrémités de la courbe.</param>
        /// <param name="inPoint2">Les coordonnés d extrémités de la courbe.</param>
        /// <returns>Une booléen <c>true</c> ou <c>false</c>.</returns>
        bool Decompose(Curve inCurve, Base.Geometry.Point inPoint1, Base.Geometry.Point inPoint2);
    }
}
