/*
 * Flattens points of an extruded surface into 2D using a frame built from the extrusion direction
 * and centred on the swept curve's polyline. Each point is projected into that frame and then
 * pushed away from the 2D origin by its distance along the frame's Az axis. As a result, points
 * farther along the extrusion, in either direction, land farther out.
 */
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Surfaces
{
    public sealed partial class ExtrudedSurface2DSpaceTransformer : I2DSpaceTransformer
    {
        private readonly double linearTolerance;
        private readonly double angularTolerance;
        private readonly ExtrudedSurface surface;
        private Point centerOMass;
        private Point2D centerOMass2D;
        private readonly Vector direction;
        private readonly Frame frame;
        private PolylineCurve sweptCurvePolyline;
        private PolylineCurve2D sweptCurvePolyline2D;

        /// <summary>
        /// Two frames are built. The first, at the polyline's first point, only yields 2D
        /// coordinates for the swept-curve polyline. Its GetCenter result is lifted back to 3D and
        /// becomes the origin of the frame that To2DSpace uses.
        /// </summary>
        public ExtrudedSurface2DSpaceTransformer(ExtrudedSurface inExtrudedSurface, double inLinearTolerance, double inAngularTolerance)
        {
            linearTolerance = inLinearTolerance;
            angularTolerance = inAngularTolerance;
            surface = inExtrudedSurface;
            direction = inExtrudedSurface.ExtrusionAxis.Vx;
            sweptCurvePolyline = surface.SweptCurve.GetPolyline(linearTolerance, angularTolerance, null);
            frame = new Frame(sweptCurvePolyline[0], direction);
            sweptCurvePolyline2D = new PolylineCurve2D(sweptCurvePolyline.Count);
            for (var i = 0; i < sweptCurvePolyline.Count; ++i)
            {
                double lU, lV;
                frame.FindProjection(sweptCurvePolyline[i], out lU, out lV);
                sweptCurvePolyline2D.Add(new Point2D(lU, lV));
            }
            centerOMass2D = sweptCurvePolyline2D.GetCenter();
            centerOMass = new Point(centerOMass2D.X, centerOMass2D.Y, 0.0);
            centerOMass = frame.ToAbsolute(centerOMass);
            frame = new Frame(centerOMass, direction);
        }

        public List<MeshMakerPointList> To2DSpace(List<PolylineCurve> inPolylines, ref int ioUniqueId)
        {
            var lValue = new List<MeshMakerPointList>(inPolylines.Count);
            for (var i = 0; i < inPolylines.Count; ++i)
            {
                var lPolyline = inPolylines[i];
                var lMeshMakerPointList = new MeshMakerPointList(lPolyline.Count);
                for (var j = 0; j < lPolyline.Count; ++j)
                {
                    var lPoint = lPolyline[j];
                    // This is the unsigned distance from the frame origin along Az.
                    double length = frame.Az.FindProjection(lPoint).GetDistance(frame.Po);
                    double dU, dV;
                    lPoint = frame.FindProjection(lPoint, out dU, out dV);
                    lPoint = frame.ToRelative(lPoint);
                    var lP2D = new Point2D(lPoint.X, lPoint.Y);
                    var lPo2D1 = new Vector2D(Point2D.P0, lP2D);
                    lPo2D1.MakeUnit();
                    // The point moves outward along its own direction from the 2D origin; for
                    // example, (3, 4) with length 2 becomes (4.2, 5.6).
                    lP2D += length*lPo2D1;
                    var lVertex = new MeshMakerPoint(ioUniqueId++) { Po3D = lPolyline[j], Po2D = lP2D };
                    lMeshMakerPointList.Add(lVertex);
                }
                lValue.Add(lMeshMakerPointList);
            }
            return lValue;
        }
    }
}
