/*
 * A geometry provider that reports whether it has a curve and returns it in relative coordinates,
 * either exactly or as a polyline built from tolerances and a caller-supplied evaluator.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;
    using GalriVo.Geometry.Curves;
    using System;

    public interface ICurveProvider : IGeometryProvider
    {
        bool HasCurve();

        Curve GetRelativeCurve();

        PolylineCurve GetRelativePolylineCurve(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval);
    }
}
