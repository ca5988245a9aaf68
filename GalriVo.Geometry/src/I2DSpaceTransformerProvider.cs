/*
 * Contracts for mapping 3D points and polylines into a 2D space and back, with From2DSpace also
 * giving u and v; the polyline overloads carry a running id through ref. The provider builds a
 * transformer for given tolerances.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;

namespace GalriVo.Geometry
{
  public interface I2DSpaceTransformer
  {
    Point2D To2DSpace(Point inPoint);

    GalriVo.Geometry.Meshes.Makers.MeshMakerPointList To2DSpace(PolylineCurve inPolyline, ref int ioUniqueId);

    Point From2DSpace(Point2D inPoint2D, out double outU, out double outV);

    System.Collections.Generic.List<Meshes.Makers.MeshMakerPointList> To2DSpace(System.Collections.Generic.List<PolylineCurve> inPolylines, ref int ioUniqueId);
  }

  public interface I2DSpaceTransformerProvider
  {
    I2DSpaceTransformer GetTransformer(double inLinearTolerance, double inAngularTolerance);
  }
}
