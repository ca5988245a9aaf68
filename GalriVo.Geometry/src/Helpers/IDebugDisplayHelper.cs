using GalriVo.Base.Geometry;
using GalriVo.Core.Helpers;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;
using System.Collections.Generic;

namespace GalriVo.Geometry.Helpers
{
    /// <summary>
    /// Helper for debugging 3D contents.
    /// </summary>
    public interface IDebugDisplayHelper : IHelper
    {
        #region Display

        /// <summary>
        /// Displays the specified curve.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the curve.</param>
        /// <param name="inCurve">The curve to display.</param>
        void Display(ISceneObject inOwner, string inMessage, PolylineCurve inCurve);

        /// <summary>
        /// Displays the specified curves.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the curve.</param>
        /// <param name="inCurves">The curves to display.</param>
        void Display(ISceneObject inOwner, string inMessage, IList<PolylineCurve> inCurves);

        /// <summary>
        /// Displays the specified curve.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the curve.</param>
        /// <param name="inCurve">The curve to display.</param>
        void Display(ISceneObject inOwner, string inMessage, PolylineCurve2D inCurve);

        /// <summary>
        /// Displays the specified curves.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the curve.</param>
        /// <param name="inCurves">The curves to display.</param>
        void Display(ISceneObject inOwner, string inMessage, IList<PolylineCurve2D> inCurves);

        /// <summary>
        /// Displays the specified frame.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the frame.</param>
        /// <param name="inFrame">The frame.</param>
        void Display(ISceneObject inOwner, string inMessage, Frame inFrame);

        /// <summary>
        /// Displays the specified point.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the frame.</param>
        /// <param name="inPoint">The point.</param>
        void Display(ISceneObject inOwner, string inMessage, Point inPoint);

        /// <summary>
        /// Displays the specified points.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the frame.</param>
        /// <param name="inPoints">The points.</param>
        void Display(ISceneObject inOwner, string inMessage, IList<Point> inPoints);

        /// <summary>
        /// Displays the makers's point list.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the frame.</param>
        /// <param name="inMeshMakerPointList">The makers's point list.</param>
        void Display(ISceneObject inOwner, string inMessage, MeshMakerPointList inMeshMakerPointList);

        /// <summary>
        /// Displays the makers's point list.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the frame.</param>
        /// <param name="inMeshMakerPointListList">The list point makers.</param>
        void Display(ISceneObject inOwner, string inMessage, IList<MeshMakerPointList> inMeshMakerPointListList);

        /// <summary>
        /// Displays the makers's triangulation.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the frame.</param>
        /// <param name="inMeshMakerTriangulation">The makers's triangulation.</param>
        void Display(ISceneObject inOwner, string inMessage, MeshMakerTriangulation inMeshMakerTriangulation);

        /// <summary>
        /// Displays the specified polygon.
        /// </summary>
        /// <param name="inOwner">The scene object that owns the information.</param>
        /// <param name="inMessage">The message displayed when cursor goes on the object.</param>
        /// <param name="inPolygon">The polygon.</param>
        void Display(ISceneObject inOwner, string inMessage, Poly2Tri.Polygon inPolygon);
        #endregion
    }
}
