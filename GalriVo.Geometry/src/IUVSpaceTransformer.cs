/*
 * Contract mapping 3D points and polylines into a (u, v) parameter space and back; the point
 * overload reports success, and the polyline overload shifts vertex ids through a ref counter.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry
{
  public interface IUVSpaceTransformer
  {
    bool GetParameters(Point inPoint, out double outU, out double outV);

    void GetParameters(System.Collections.Generic.IList<Point> inPointList, out double[] outU, out double[] outV);

    GalriVo.Base.Geometry.Point2D ToUVSpace(Point inPoint);

    MeshMakerPointList ToUVSpace(PolylineCurve inPolyline, ref int ioVertexIdShift);

    GalriVo.Base.Geometry.Point GetPoint(double inU, double inV);

  }
}
