/*
 * Intersects two 2D segments, each given by its two endpoints, and reports whether they miss, meet
 * only as extended lines, or meet within both segments. The crossing point, taken on the first
 * segment's line, is written to the out parameter and stays NaN when the result is No.
 */
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos
{
    public static class Intersections
    {
        /// <summary>
        /// No covers parallel or degenerate input, Lines means the infinite lines cross outside at
        /// least one segment, and Segments means the crossing lies on both.
        /// </summary>
        public enum Result : byte { No, Lines, Segments }

        public static Result TryFindIntersection(Point2D inPoint11, Point2D inPoint12, Point2D inPoint21, Point2D inPoint22, out Point2D outIntersectionPoint)
        {
            outIntersectionPoint = new Point2D(double.NaN, double.NaN);
            // denominatorX and denominatorY hold the first segment's direction; denominatorZ and
            // denominatorW hold the second's.
            double denominatorX = inPoint12.X - inPoint11.X;
            double denominatorY = inPoint12.Y - inPoint11.Y;
            double denominatorZ = inPoint22.X - inPoint21.X;
            double denominatorW = inPoint22.Y - inPoint21.Y;
            // DN is the 2D cross product of the two directions. Near zero means parallel lines or
            // a zero-length segment, which returns No.
            double DN = denominatorY * denominatorZ - denominatorX * denominatorW;

            if (GalriVo.Base.Extensions.EqualsExtension.EqualsWithTol(DN, 0.0))
                return Result.No;

            // uA is the crossing's fraction along the first segment and uB its fraction along the
            // second. For (0,0)-(2,0) against (1,-1)-(1,1), DN=-4, dA=-2 and uA=0.5, giving the
            // point (1,0), while dB=2 gives uB=0.5.
            double dA = (inPoint11.X - inPoint21.X) * denominatorW + (inPoint21.Y - inPoint11.Y) * denominatorZ;
            double uA = dA / DN;
            if (double.IsInfinity(uA))
                return Result.No;
            double dB = (inPoint21.X - inPoint11.X) * denominatorY + (inPoint11.Y - inPoint21.Y) * denominatorX;
            double uB = dB / -DN;

            outIntersectionPoint = new Point2D(inPoint11.X + denominatorX * uA, inPoint11.Y + denominatorY * uA);

            // Both fractions must lie in [0,1], with tolerance at each end, so segments that touch
            // at an endpoint still count as Segments.
            return (uA > 0.0 || Base.Extensions.EqualsExtension.EqualsWithTol(uA, 0.0)) && (uA < 1.0 || Base.Extensions.EqualsExtension.EqualsWithTol(uA, 1.0)) && (uB > 0.0 || Base.Extensions.EqualsExtension.EqualsWithTol(uB, 0.0)) && (uB < 1.0 || Base.Extensions.EqualsExtension.EqualsWithTol(uB, 1.0)) ? Result.Segments : Result.Lines;
        }
    }
}
