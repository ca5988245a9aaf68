/*
 * Flattens points near a cylinder into a plane as concentric rings. A point keeps its angle about
 * the frame's Vz axis, and its height is its offset along Vz. For a point on the cylinder, the
 * ring radius is radius + height + shift. The list overload first scans every point to set shift
 * so that low points still land on positive rings. It then builds MeshMakerPoints that carry the
 * 3D point, the 2D point, an angular U from CircleUtilities and the height as V. From2DSpace
 * inverts the mapping using the shift left by the latest forward call.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Surfaces
{
    public sealed class Cylindrical2DSpaceTransformer : I2DSpaceTransformer
    {
        private readonly Frame frame;
        private readonly double radius;
        private readonly double invradius;
        /// <summary>
        /// double.MinValue marks that no low point has been seen yet; Math.Max against it simply
        /// yields the other value.
        /// </summary>
        private double shift;

        public Cylindrical2DSpaceTransformer(CylindricalSurface inCylindricalSurface)
        {
            frame = inCylindricalSurface.Frame.Fr;
            radius = inCylindricalSurface.Radius;
            invradius = 1.0 / radius;
            shift = double.MinValue;
        }

        public List<MeshMakerPointList> To2DSpace(List<PolylineCurve> inPolylines, ref int ioUniqueId)
        {
            var lPo = frame.Po;
            var vx = (Vector)frame.Vx;
            var vy = (Vector)frame.Vy;
            var vz = (Vector)frame.Vz;
            // Reset so that the shift depends only on this list.
            shift = double.MinValue;
            for (var i = 0; i < inPolylines.Count; ++i)
            {
                var lMeshMakerPolyline = inPolylines[i];
                for (var j = 0; j < lMeshMakerPolyline.Count; ++j)
                {
                    var lPoint = lMeshMakerPolyline[j];
                    var dX = lPoint.X - lPo.X;
                    var dY = lPoint.Y - lPo.Y;
                    var dZ = lPoint.Z - lPo.Z;
                    var lLengthVz = dX*vz.X + dY*vz.Y + dZ*vz.Z;
                    var lZ = radius + lLengthVz;
                    // A point counts as low when radius + height is below 1E-9, so zero and tiny
                    // positive values count as well.
                    if (lZ - 1E-9 < 0.0)
                        shift = Math.Max(shift, Math.Abs(lZ));
                }
            }
            // Example: with radius 2 and a lowest height of -5, lZ is -3 and shift becomes 3 + 2 =
            // 5, so that point lands on ring 2 - 5 + 5 = 2 and height 0 lands on ring 7; with no
            // low point, shift is 0.
            if (shift != double.MinValue)
                shift += radius;
            else shift = 0.0;
            var lValue = new List<MeshMakerPointList>(inPolylines.Count);
            for (var i = 0; i < inPolylines.Count; ++i)
            {
                var lMeshMakerPolyline = inPolylines[i];
                var lMeshMakerPointList = new MeshMakerPointList(lMeshMakerPolyline.Count);
                for (var j = 0; j < lMeshMakerPolyline.Count; ++j)
                {
                    var lPoint = lMeshMakerPolyline[j];
                    var lVertex = new MeshMakerPoint(ioUniqueId++) { Po3D = lPoint };
                    var dX = lPoint.X - lPo.X;
                    var dY = lPoint.Y - lPo.Y;
                    var dZ = lPoint.Z - lPo.Z;
                    var lLengthVx = dX*vx.X + dY*vx.Y + dZ*vx.Z;
                    var lLengthVy = dX*vy.X + dY*vy.Y + dZ*vy.Z;
                    var lLengthVz = dX*vz.X + dY*vz.Y + dZ*vz.Z;
                    var lZ = radius + lLengthVz + shift;
                    lVertex.Po2D = new Point2D(lLengthVx*invradius*lZ, lLengthVy*invradius*lZ);
                    lVertex.U = CircleUtilities.GetParameter(lLengthVx, lLengthVy, radius);
                    lVertex.V = lLengthVz;
                    lMeshMakerPointList.Add(lVertex);
                }
                lValue.Add(lMeshMakerPointList);
            }
            return lValue;
        }

        /// <summary>
        /// Updates the shared shift as a side effect: a point deeper than any seen before raises it
        /// as the list mapping would; any other point leaves it as it is.
        /// </summary>
        public Point2D To2DSpace(Point inPoint)
        {
            var lPoint = frame.ToRelative(inPoint);
            var lZ = radius + lPoint.Z;
            if (lZ - 1E-9 < 0.0)
                shift = Math.Max(shift, Math.Abs(lZ) + radius);
            if (shift == double.MinValue)
                shift = 0.0;
            lZ += shift;
            var x = lPoint.X*invradius*lZ;
            var y = lPoint.Y*invradius*lZ;
            return new Point2D(x, y);
        }

        public MeshMakerPointList To2DSpace(PolylineCurve inPolyline, ref int ioVertexIdShift)
        {
            return null;
        }

        /// <summary>
        /// The 2D distance equals radius + height + shift, so scaling the point by radius/distance
        /// returns it to the cylinder circle; with radius 2 and shift 5, a distance of 7 gives
        /// height 0.
        /// </summary>
        public Point From2DSpace(Point2D inPoint2D, out double outU, out double outV)
        {
            var length = Math.Sqrt(inPoint2D.X*inPoint2D.X + inPoint2D.Y*inPoint2D.Y);
            var s = Math.Abs(radius/length);
            outU = CircleUtilities.GetParameter(inPoint2D.X*s, inPoint2D.Y*s, radius);
            outV = length - radius - shift;
            return frame.ToAbsolute(new Point(inPoint2D.X*s, inPoint2D.Y*s, length - radius - shift));
        }
    }
}
