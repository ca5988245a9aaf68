/*
 * Turns planar coordinates into an angle about the origin and fits a circle to a list of 3D
 * points. The GetParameter overloads all funnel into the four-argument form. Each
 * TryCreateByPoints overload picks three well-spread points and hands them to
 * TryCreateByThreePoints, which finds the center with Solve3D. It then tests every later point
 * against the fitted radius. Nothing is kept between calls.
 */
using GalriVo.Base.Geometry;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Curves;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriVo.Geometry.Algos
{
    public static class CircleUtilities
    {
        private const double HalfPI = Math.PI / 2.0;
        private const double OneAndAlfPI = 3 * Math.PI / 2.0;
        private const double TwoPI = Math.PI * 2.0;

        #region GetParameter
        public static double GetParameter(this Point2D inPoint, double inRadius)
        {
            return GetParameter(inPoint.X, inPoint.Y, inRadius);
        }
        public static double GetParameter(double inX, double inY, double inRadius)
        {
            return GetParameter(inX, inY, inRadius, true);
        }
        /// <summary>
        /// Returns the angle of (inX, inY) in [0, 2π) when inZero2Pi is true. Otherwise angles
        /// above π lose 2π, and the negative X axis gives -π. The arcsine divides |Y| by inRadius,
        /// not by the point's own distance, so the result is the true angle only when inRadius
        /// equals that distance.
        /// </summary>
        public static double GetParameter(double inX, double inY, double inRadius, bool inZero2Pi)
        {
            Double lAngle;

            // Points within 1e-12 of the X axis, the origin included, give 0 on the positive side
            // and π or -π on the negative side.
            if ((inY >= 0) ? inY < 1e-12 : -inY < 1e-12)
            {
                if (inX >= 0)
                    return 0;

                if (inZero2Pi)
                    return Math.PI;

                return -Math.PI;
            }

            if ((inX >= 0) ? inX < 1e-12 : -inX < 1e-12)
            {
                if (inY >= 0)
                    return HalfPI;

                if (inZero2Pi)
                    return OneAndAlfPI;

                return -HalfPI;
            }

            // Clamping keeps Asin defined for points slightly beyond inRadius; its result in [0,
            // π/2] is the first-quadrant reference angle.
            Double lNum1 = Math.Abs(inY) / inRadius;

            if (lNum1 > 1)
                lNum1 = 1;

            lAngle = Math.Asin(lNum1);

            // The third quadrant adds π: (-3, -4) with radius 5 has reference asin(0.8) ≈ 0.927
            // and gives ≈ 4.069.
            if (inX < 0 && inY < 0)
                lAngle = Math.PI + Math.Abs(lAngle);
            else
            {
                // Second quadrant: (-3, 4) with radius 5 gives π - 0.927 ≈ 2.214.
                if (inX < 0)
                    lAngle = Math.PI - lAngle;

                if (inY < -1e-10)
                    lAngle = TwoPI - Math.Abs(lAngle);
            }

            // An angle just short of a full turn is snapped to 0, so 2π is never returned.
            if (Math.Abs(TwoPI - lAngle) < 1e-12)
                lAngle = 0;

            // Signed form: 4.069 becomes 4.069 - 2π ≈ -2.214.
            if (!inZero2Pi)
            {
                if (lAngle > Math.PI)
                    lAngle = lAngle - TwoPI;
            }

            return lAngle;
        }

        #endregion

        #region TryCreateByPoints
        /// <summary>
        /// Fits a circle to ordered points. It returns false for fewer than three points,
        /// coincident or collinear points, a failed fit, or any point off the radius; in that last
        /// case outCircle still holds the fitted circle. Parameter 0 sits at the first point, and
        /// when inMakesFull is false and the ends differ, the end parameter moves to the last
        /// point.
        /// </summary>
        public static bool TryCreateByPoints(IList<PointRef> inPoints, bool inMakesFull, double inLinearTolerance, out CircleCurve outCircle)
        {
            outCircle = default;

            if (inPoints.Count < 3)
                return false;

            Point lPoint1 = inPoints[0].Pt;
            int lSelIndex = 1;
            // Anchor on the first point and search from index 1 for the point farthest from it,
            // giving the longest chord.
            double lSqrMax = lPoint1.GetSqrDistance(inPoints[lSelIndex].Pt);

            for (int i = 2; i < inPoints.Count; i++)
            {
                double lCurSqrDist = lPoint1.GetSqrDistance(inPoints[i].Pt);
                if (lCurSqrDist > lSqrMax)
                {
                    lSelIndex = i;
                    lSqrMax = lCurSqrDist;
                }
            }

            // Every point lies within 1e-9 of the first (1e-18 squared), so there is no chord to
            // build on.
            if (lSqrMax < 1e-18)
                return false;

            Point lPoint2 = inPoints[lSelIndex].Pt;
            // The third point is the one farthest from the line through the first two.
            Axis lAxis = new Axis(lPoint1, lPoint2);
            int lSelIndex2 = 1;
            double lDistMax = lAxis.GetDistance(inPoints[lSelIndex2].Pt);
            for (int i = 2; i < inPoints.Count; i++)
            {
                double lCurDist = lAxis.GetDistance(inPoints[i].Pt);
                if (lCurDist > lDistMax)
                {
                    lSelIndex2 = i;
                    lDistMax = lCurDist;
                }
            }

            // All points are within 1e-9 of that line, so they are collinear.
            if (lDistMax < 1e-9) // 0.000000001
                return false;

            Point lPoint3 = inPoints[lSelIndex2].Pt;

            // Keep the two chosen points in list order. The circle's normal is the cross product
            // of the chords to them, so the circle runs the way the points do.
            if (lSelIndex2 < lSelIndex)
            {
                Point lTempPoint = lPoint2;
                lPoint2 = lPoint3;
                lPoint3 = lTempPoint;
            }

            if ((lPoint1 | lPoint2).IsParallelTo(lPoint1 | lPoint3, false))
                return false;

            if (!TryCreateByThreePoints(lPoint1, lPoint2, lPoint3, true, out outCircle))
                return false;

            // For an open arc the range keeps its start at the first point and ends at the
            // parameter of the last point's projection. Coincident ends keep the full range.
            if (!inMakesFull)
            {
                if (!inPoints[0].CoincidesWith(inPoints.GetLast().Pt))
                {
                    double lSelParamerer = outCircle.FindParameterOfProjection(inPoints.GetLast().Pt);
                    outCircle.Te = lSelParamerer;
                }
            }

            // Squaring both sides avoids a square root. A point passes when |d² - r²| ≤ tol², so
            // with r = 10 and tol = 0.1 its distance must lie between about 9.9995 and 10.0005.
            double lLinearTolerance = inLinearTolerance * inLinearTolerance;
            double lRadius = outCircle.Radius * outCircle.Radius;

            // Get parameters of the circle
            Frame lCircleFrame = outCircle.Frame.Fr;
            Point lOrigin = lCircleFrame.Po;

            UnitVector lVectorX = lCircleFrame.Vx;
            UnitVector lVectorY = lCircleFrame.Vy;

            // Index 0 lies on the circle by construction. Dot products with Vx and Vy give each
            // point's coordinates in the circle plane, so any offset along the normal is ignored
            // and only the in-plane distance from the center is tested.
            for (int i = 1; i < inPoints.Count; i++)
            {
                Point lPoint = inPoints[i].Pt;

                double lDeltaX = lPoint.X - lOrigin.X;
                double lDeltaY = lPoint.Y - lOrigin.Y;
                double lDeltaZ = lPoint.Z - lOrigin.Z;

                double lConvertedX = lDeltaX * lVectorX.X + lDeltaY * lVectorX.Y + lDeltaZ * lVectorX.Z;
                double lConvertedY = lDeltaX * lVectorY.X + lDeltaY * lVectorY.Y + lDeltaZ * lVectorY.Z;

                double lSqrLength = lConvertedX * lConvertedX + lConvertedY * lConvertedY;

                double lDiff = (lSqrLength < lRadius) ? lRadius - lSqrLength : lSqrLength - lRadius;

                if (lDiff > lLinearTolerance)
                    return false;

            }
            return true;

        }
        #endregion

        #region TryCreateByPoints
        /// <summary>
        /// Same fit as the PointRef overload, reading plain points. It takes the anchor, the
        /// farthest point and the point farthest from their line, then runs the three-point fit and
        /// sets the optional end parameter. Last comes the squared radius test for every point
        /// after the first.
        /// </summary>
        public static bool TryCreateByPoints(IList<Point> inPoints, bool inMakesFull, double inLinearTolerance, out CircleCurve outCircle)
        {
            outCircle = default;

            if (inPoints.Count < 3)
                return false;

            Point lPoint1 = inPoints[0];
            int lSelIndex = 1;
            double lSqrMax = lPoint1.GetSqrDistance(inPoints[lSelIndex]);

            for (int i = 2; i < inPoints.Count; i++)
            {
                double lCurSqrDist = lPoint1.GetSqrDistance(inPoints[i]);
                if (lCurSqrDist > lSqrMax)
                {
                    lSelIndex = i;
                    lSqrMax = lCurSqrDist;
                }
            }

            if (lSqrMax < 1e-18)
                return false;

            Point lPoint2 = inPoints[lSelIndex];
            Axis lAxis = new Axis(lPoint1, lPoint2);
            int lSelIndex2 = 1;
            double lDistMax = lAxis.GetDistance(inPoints[lSelIndex2]);
            for (int i = 2; i < inPoints.Count; i++)
            {
                double lCurDist = lAxis.GetDistance(inPoints[i]);
                if (lCurDist > lDistMax)
                {
                    lSelIndex2 = i;
                    lDistMax = lCurDist;
                }
            }

            if (lDistMax < 1e-9) // 0.000000001
                return false;

            Point lPoint3 = inPoints[lSelIndex2];

            // List order again fixes the direction of the circle's normal.
            if (lSelIndex2 < lSelIndex)
            {
                Point lTempPoint = lPoint2;
                lPoint2 = lPoint3;
                lPoint3 = lTempPoint;
            }

            if ((lPoint1 | lPoint2).IsParallelTo(lPoint1 | lPoint3, false))
                return false;

            if (!TryCreateByThreePoints(lPoint1, lPoint2, lPoint3, true, out outCircle))
                return false;

            if (!inMakesFull)
            {
                if (!inPoints[0].CoincidesWith(inPoints.GetLast()))
                {
                    double lSelParamerer = outCircle.FindParameterOfProjection(inPoints.GetLast());
                    outCircle.Te = lSelParamerer;
                }
            }

            double lLinearTolerance = inLinearTolerance * inLinearTolerance;
            double lRadius = outCircle.Radius * outCircle.Radius;
            // Get parameters of the circle
            Frame lCircleFrame = outCircle.Frame.Fr;
            Point lOrigin = lCircleFrame.Po;

            UnitVector lVectorX = lCircleFrame.Vx;
            UnitVector lVectorY = lCircleFrame.Vy;
            
            for (int i = 1; i < inPoints.Count; i++)
            {
                Point lPoint = inPoints[i];

                double lDeltaX = lPoint.X - lOrigin.X;
                double lDeltaY = lPoint.Y - lOrigin.Y;
                double lDeltaZ = lPoint.Z - lOrigin.Z;

                double lConvertedX = lDeltaX * lVectorX.X + lDeltaY * lVectorX.Y + lDeltaZ * lVectorX.Z;
                double lConvertedY = lDeltaX * lVectorY.X + lDeltaY * lVectorY.Y + lDeltaZ * lVectorY.Z;

                double lSqrLength = lConvertedX * lConvertedX + lConvertedY * lConvertedY;

                double lDiff = (lSqrLength < lRadius) ? lRadius - lSqrLength : lSqrLength - lRadius;

                if (lDiff > lLinearTolerance)
                    return false;

            }

            return true;

        }
        #endregion
        #region TryCreateByThreePoints
        /// <summary>
        /// Builds the circle through three points, with its normal along the cross product of the
        /// chords from inPoint1 to inPoint2 and to inPoint3. Returns false with outCircle null when
        /// the chords are parallel or a vector cannot be made unit.
        /// </summary>
        public static bool TryCreateByThreePoints(Point inPoint1, Point inPoint2, Point inPoint3, bool inMakesFull, out CircleCurve outCircle)
        {
            outCircle = null;

            Vector lVector1 = inPoint1 | inPoint2;
            Vector lVector2 = inPoint1 | inPoint3;

            if (lVector1.IsParallelTo(lVector2))
                return false;

            // Swapping inPoint2 and inPoint3 flips this normal and so the circle's direction.
            Vector lVectorZ = lVector1 ^ lVector2;

            double lLength1;
            if(!lVector1.TryMakeUnit(out lLength1))
                return false;

            double lLength2;
            if (!lVector2.TryMakeUnit(out lLength2))
                return false;

            double lLength3;
            if (!lVectorZ.TryMakeUnit(out lLength3))
                return false;

            // The rows are the unit chord directions and the unit normal, and the right side is
            // minus half of each chord length. The solution is therefore the offset from the
            // center to inPoint1: its projection on each chord is minus half that chord, and it
            // has no part along the normal. For (0,0,0), (2,0,0), (0,2,0) this gives (-1,-1,0), so
            // the center is (1,1,0).
            Solve3D(lVector1.X, lVector1.Y, lVector1.Z, lVector2.X, lVector2.Y, lVector2.Z,
                    lVectorZ.X, lVectorZ.Y, lVectorZ.Z,
                    -lLength1 / 2, -lLength2 / 2, 0,
                    out double lX, out double lY, out double lZ);

            // origin 
            Point lCenterPoint = inPoint1 - (new Vector(lX, lY, lZ));

            // The X axis points from the center to inPoint1, so parameter 0 is there; the Y axis
            // is the normal crossed with it and lies in the plane.
            UnitVector lVx = (UnitVector)(lCenterPoint | inPoint1);
            UnitVector lVy = (UnitVector)(lVectorZ ^ (lCenterPoint | inPoint1));

            BasicFrameRef lCircleFrame = new BasicFrameRef(new Frame(lCenterPoint, lVx, lVy));

            // radius
            double lRadius = lCenterPoint.GetDistance(inPoint1);

            // outCircle is assigned from here on, so a false return from the length check below
            // still leaves this circle in it.
            outCircle = new CircleCurve(lCircleFrame, lRadius);

            // A full circle takes the Trigonometric range; otherwise the range runs from 0 at
            // inPoint1 to the angle of inPoint3 measured about the normal.
            if (inMakesFull)
            {
                outCircle.SetRangeRaw(Range1D.Trigonometric);
            }
            else
            {
                double lAngle = lCenterPoint.GetAngle(inPoint1, inPoint3, lVectorZ);

                outCircle.SetRangeRaw(new Range1D(0,lAngle));
            }

            // check length
            if (outCircle.GetLength() < 1e-9)
                return false;

            return true;
        }
        #endregion

        #region Solve3D
        /// <summary>
        /// Solves A·x = b by Cramer's rule, expanding each determinant along the first row. It
        /// divides by the determinant directly. In TryCreateByThreePoints the rows are two unit
        /// chord directions and their unit normal, so the determinant equals the sine of the angle
        /// between the chords and is non-zero once parallel chords are rejected.
        /// </summary>
        private static void Solve3D(double inA00, double inA01, double inA02, double inA10, double inA11, double inA12, double inA20, double inA21, double inA22,
                             double inB0, double inB1, double inB2, out double outX0, out double outX1, out double outX2)
        {
            double lNum0 = inA11 * inA22 - inA21 * inA12;
            double lNum1 = inA10 * inA22 - inA20 * inA12;
            double lNum2 = inA10 * inA21 - inA20 * inA11;
            double lNum3 = inA00 * lNum0 - inA01 * lNum1 + inA02 * lNum2;
            double lNum4 = inB2 * inA12 - inB1 * inA22;
            double lNum5 = inB2 * inA11 - inB1 * inA21;
            double lNum6 = inA20 * inB1 - inA10 * inB2;
            outX0 = (inA01 * lNum4 + inB0 * lNum0 - inA02 * lNum5) / lNum3;
            outX1 = (-inB0 * lNum1 - inA00 * lNum4 - inA02 * lNum6) / lNum3;
            outX2 = (inA01 * lNum6 + inA00 * lNum5 + inB0 * lNum2) / lNum3;
        }
        #endregion

    }
}
