/*
 * Forwards requests to show geometry for debugging (polyline curves, frames, points, mesh-maker
 * point lists, triangulations and polygons) to an IDebugDisplayHelper taken from the current
 * application context. Every overload looks the helper up again on each call. When no helper is
 * registered, the overload returns without doing anything, so callers can leave these calls in
 * place. No state is kept: the owner scene object, the message and the geometry pass straight
 * through to the helper.
 */
namespace GalriVo.Geometry
{
    using System.Collections.Generic;

    using GalriVo.Base.Context;
    using GalriVo.Base.Geometry;
	
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Helpers;
    using GalriVo.Geometry.Meshes.Makers;
	using GalriVo.Geometry.Scenes;

    using Poly2Tri;

    /// <summary>
    /// Holds no fields. Each overload only selects the matching Display overload on the helper,
    /// chosen by the static type of the geometry argument.
    /// </summary>
    public static class DisplayDebug
    {
        public static void Display(ISceneObject inOwner, string inMessage, PolylineCurve inCurve)
        {
            IDebugDisplayHelper debugDisplay;
            // TryFindHelper reports false when the context has no debug display helper, and the
            // call then ends here quietly instead of failing.
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inCurve);
        }

        /// <summary>
        /// The list is handed over as is, so how null or empty lists are shown is up to the helper.
        /// </summary>
        public static void Display(ISceneObject inOwner, string inMessage, IList<PolylineCurve> inCurves)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inCurves);
        }

        public static void Display(ISceneObject inOwner, string inMessage, Frame inFrame)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inFrame);
        }

        public static void Display(ISceneObject inOwner, string inMessage, Point inPoint)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inPoint);
        }

        public static void Display(ISceneObject inOwner, string inMessage, IList<Point> inPoints)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inPoints);
        }

        /// <summary>
        /// Mesh-maker point lists and triangulations are intermediate tessellation data, so these
        /// overloads let a caller show a step of mesh making attached to the owner object.
        /// </summary>
        public static void Display(ISceneObject inOwner, string inMessage, MeshMakerPointList inMeshMakerPointList)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inMeshMakerPointList);
        }

        public static void Display(ISceneObject inOwner, string inMessage, IList<MeshMakerPointList> inMeshMakerPointListList)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inMeshMakerPointListList);
        }

        public static void Display(ISceneObject inOwner, string inMessage, MeshMakerTriangulation inMeshMakerTriangulation)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inMeshMakerTriangulation);
        }

        public static void Display(ISceneObject inOwner, string inMessage, Polygon inPolygon)
        {
            IDebugDisplayHelper debugDisplay;
            if (!ApplicationContext.Current.TryFindHelper(out debugDisplay))
                return;

            debugDisplay.Display(inOwner, inMessage, inPolygon);
        }
    }
}
