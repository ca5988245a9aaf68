using System;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Surfaces
{
    public sealed partial class ExtrudedSurface2DSpaceTransformer
    {
        /// <summary>
        /// Same mapping as To2DSpace of a polyline list: the point is projected on the plane of the
        /// frame and pushed outward from the frame origin by its distance along the extrusion axis.
        /// </summary>
        public Point2D To2DSpace(Point inPoint)
        {
            double length = frame.Az.FindProjection(inPoint).GetDistance(frame.Po);
            double dU, dV;
            Point point = frame.FindProjection(inPoint, out dU, out dV);
            point = frame.ToRelative(point);
            var p2D = new Point2D(point.X, point.Y);
            var direction2D = new Vector2D(Point2D.P0, p2D);
            direction2D.MakeUnit();
            return p2D + length * direction2D;
        }

        /// <summary>
        /// Maps one polyline as To2DSpace of a polyline list does; ioUniqueId is advanced by the
        /// number of points.
        /// </summary>
        public MeshMakerPointList To2DSpace(PolylineCurve inPolyline, ref int ioUniqueId)
        {
            var pointList = new MeshMakerPointList(inPolyline.Count);
            for (var i = 0; i < inPolyline.Count; ++i)
            {
                var point = inPolyline[i];
                pointList.Add(new MeshMakerPoint(ioUniqueId++) { Po3D = point, Po2D = To2DSpace(point) });
            }
            pointList.IsPeriodic = inPolyline.IsPeriodic;
            return pointList;
        }

        /// <summary>
        /// Inverse of To2DSpace: the direction of the 2D point from the origin gives the point of the
        /// swept curve in that direction, and the distance beyond the curve gives the height along
        /// the extrusion axis. U and V are the 2D coordinates.
        /// </summary>
        public Point From2DSpace(Point2D inPoint2D, out double outU, out double outV)
        {
            outU = inPoint2D.X;
            outV = inPoint2D.Y;

            var radial = new Vector2D(Point2D.P0, inPoint2D);
            double distance = radial.Norm;
            if (distance <= 0.0)
            {
                return frame.Po;
            }
            radial.MakeUnit();

            // Radius of the swept curve in that direction: the farthest crossing of the ray from the
            // origin with the curve, taken in the frame's plane.
            double curveRadius = 0.0;
            int count = sweptCurvePolyline.Count;
            int segmentCount = sweptCurvePolyline.IsPeriodic ? count : count - 1;
            for (var i = 0; i < segmentCount; ++i)
            {
                Point a = frame.ToRelative(sweptCurvePolyline[i]);
                Point b = frame.ToRelative(sweptCurvePolyline[(i + 1) % count]);
                double ex = b.X - a.X;
                double ey = b.Y - a.Y;
                double det = radial.X * (-ey) + radial.Y * ex;
                if (Math.Abs(det) < 1e-12)
                {
                    continue;
                }
                double t = (a.X * (-ey) + a.Y * ex) / det;
                double s = (radial.X * a.Y - radial.Y * a.X) / det;
                if (t >= 0.0 && s >= 0.0 && s <= 1.0 && t > curveRadius)
                {
                    curveRadius = t;
                }
            }

            double height = distance - curveRadius;
            return frame.ToAbsolute(new Point(curveRadius * radial.X, curveRadius * radial.Y, height));
        }
    }
}
