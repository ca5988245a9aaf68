/*
 * Holds the linear and angular tolerances for surface-specific polyline checkers and leaves
 * Decompose, which judges a curve span between two points, to each subclass.
 */
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Surfaces
{
    public abstract class PolylineChecker<TSurface> : IPolylineChecker where TSurface : Surface
    {
        protected readonly double LinearTolerance;
        protected readonly double AngularTolerance;

        protected PolylineChecker(TSurface inSurface, double inLinearTolerance, double inAngularTolerance)
        {
            LinearTolerance = inLinearTolerance;
            AngularTolerance = inAngularTolerance;
        }

        public abstract bool Decompose(Curves.Curve inCurve, Point inPoint1, Point inPoint2);
    }
}
