/*
 * Represents a triangle by three points and derives its unit normal, area, aspect ratio,
 * barycentric weights and the squared distance from a point. PointAt forms w0·V0 + w1·V1 + w2·V2,
 * and both BarycentricCoords and the three-output GetSqrDistance give weights in that same V0, V1,
 * V2 order, so their results can be passed back to PointAt. The distance methods describe the
 * triangle as V0 + s·(edge V0→V1) + t·(edge V0→V2) with s, t ≥ 0 and s + t ≤ 1. They find the (s,
 * t) that minimises the squared distance by sorting the unconstrained minimum into one of seven
 * regions, and clamp the result at zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;

namespace GalriVo.Geometry
{
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Geometry;

    /// <summary>
    /// Sequential layout keeps V0, V1, V2 in memory in declaration order, so reordering the fields
    /// changes the struct's layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Triangle
    {
        /// <summary>
        /// V0 is the origin of the (s, t) parametrisation used by GetSqrDistance, while
        /// BarycentricCoords measures from V2; the V0→V1→V2 order also fixes the direction of
        /// Normal.
        /// </summary>
        public Point V0;
        public Point V1;
        public Point V2;

        public Triangle(Point inV0, Point inV1, Point inV2)
        {
            V0 = inV0;
            V1 = inV1;
            V2 = inV2;
        }

        /// <summary>
        /// Recomputed on every read from the current vertices; swapping any two vertices reverses
        /// the returned direction.
        /// </summary>
        public Vector Normal
        {
            get
            {
                // Both edges are made unit before the ^ product, so the product's length depends
                // only on the angle between them, and the final TryMakeUnit brings it to unit
                // length.
                var lV01 = new Vector(V0, V1);
                lV01.TryMakeUnit();
                var lV12 = new Vector(V1, V2);
                lV12.TryMakeUnit();
                var lNormal = lV01 ^ lV12;
                lNormal.TryMakeUnit();
                return lNormal;
            }
        }
        /// <summary>
        /// Half the norm of the ^ product of the two edges leaving V0, which is half the
        /// parallelogram they span: V0=(0,0,0), V1=(2,0,0), V2=(0,3,0) gives a product of norm 6
        /// and an area of 3.
        /// </summary>
        public double Area { get { return 0.5 * (new Vector(V0, V1) ^ new Vector(V0, V2)).Norm; } }
        public double AspectRatio
        {
            get
            {
                var lAB = V0.GetDistance(V1);
                var lBC = V1.GetDistance(V2);
                var lCA = V2.GetDistance(V0);
                // With side lengths a, b, c and half perimeter s, the ratio below is abc /
                // (8(s−a)(s−b)(s−c)); an equilateral triangle gives exactly 1.
                var lHalfPerimeter = (lAB + lBC + lCA) * 0.5;
                // Worked case with sides 3, 4, 5: s = 6, (s−a)(s−b)(s−c) = 3·2·1 = 6, so the
                // result is 60 / 48 = 1.25. When the points are collinear a factor in the
                // denominator becomes zero and the double division yields an infinite or NaN value
                // instead of throwing.
                return lAB * lBC * lCA / (8.0 * (lHalfPerimeter - lAB) * (lHalfPerimeter - lBC) * (lHalfPerimeter - lCA));
            }
        }

        /// <summary>
        /// The weights are not normalised; they must sum to 1 for the result to lie in the
        /// triangle's plane, and all three must be non-negative for it to lie inside the triangle.
        /// </summary>
        public Point PointAt(double inBary0, double inBary1, double inBary2)
        {
            return inBary0 * V0 + inBary1 * V1 + inBary2 * V2;
        }
        /// <summary>
        /// Takes the weights from X, Y and Z, matching the Point that BarycentricCoords and
        /// GetSqrDistance return.
        /// </summary>
        public Point PointAt(Point inBary)
        {
            return inBary.X * V0 + inBary.Y * V1 + inBary.Z * V2;
        }
        /// <summary>
        /// Solves the 2×2 normal equations for p − V2 = b0·(V0−V2) + b1·(V1−V2), so a point off the
        /// plane is handled as its projection. Example: V0=(1,0,0), V1=(0,1,0), V2=(0,0,0),
        /// point=(0.25,0.25,0) gives dot00=1, dot01=0, dot11=1, dot02=dot12=0.25 and the result
        /// (0.25, 0.25, 0.5).
        /// </summary>
        public Point BarycentricCoords(Point point)
        {
            Vector v0 = new Vector(V2, V0);
            Vector v1 = new Vector(V2, V1);
            Vector v2 = new Vector(V2, point);

            double dot00 = v0 * v0;
            double dot01 = v0 * v1;
            double dot11 = v1 * v1;
            double dot02 = v0 * v2;
            double dot12 = v1 * v2;
            // The denominator is the squared area of the parallelogram on the two edges; it is
            // zero for collinear vertices, and then every coordinate comes out infinite or NaN.
            double invDenom = 1.0 / (dot00 * dot11 - dot01 * dot01);
            double bary0 = (dot11 * dot02 - dot01 * dot12) * invDenom;
            double bary1 = (dot00 * dot12 - dot01 * dot02) * invDenom;
            // The third weight comes from the others so that the three always sum to 1.
            double bary2 = 1.0 - bary0 - bary1;
            return new Point(bary0, bary1, bary2);
        }
        /// <summary>
        /// The squared distance is Q(s,t) = fA00·s² + 2·fA01·s·t + fA11·t² + 2·fB0·s + 2·fB1·t +
        /// fC, the squared length of V0 + s·e0 + t·e1 − point, and each branch below minimises Q
        /// over the triangle.
        /// </summary>
        public double GetSqrDistance(Point point, out Point closestPoint, out Point baryCoords)
        {
            // kDiff uses the same (from, to) argument order as the edges, running from the query
            // point to V0; the signs of fB0, fB1 and the closed forms below rely on this.
            Vector kDiff = new Vector(point, V0);
            Vector kEdge0 = new Vector(V0, V1);
            Vector kEdge1 = new Vector(V0, V2);
            double fA00 = kEdge0.SqrNorm;
            double fA01 = kEdge0 * kEdge1;
            double fA11 = kEdge1.SqrNorm;
            double fB0 = kDiff * kEdge0;
            double fB1 = kDiff * kEdge1;
            double fC = kDiff.SqrNorm;
            // fS and fT are the unconstrained minimiser of Q multiplied by fDet, so the region
            // tests below compare against fDet instead of 1 and delay the division until region 0.
            double fDet = Math.Abs(fA00 * fA11 - fA01 * fA01);
            double fS = fA01 * fB1 - fA11 * fB0;
            double fT = fA01 * fB0 - fA00 * fB1;

            double lSqrDistance;
            // A true branch means the unconstrained minimum satisfies s + t ≤ 1; regions 0, 3, 4
            // and 5 lie on this side, and regions 1, 2 and 6 lie beyond the edge V1–V2.
            if (fS + fT <= fDet)
            {
                if (fS < 0.0)
                {
                    if (fT < 0.0)  // region 4
                    {
                        // At the corner V0, a negative fB0 means Q still decreases along the V0→V1
                        // edge, so the minimum lies on t = 0; otherwise it is looked for on the s
                        // = 0 edge.
                        if (fB0 < 0.0)
                        {
                            fT = 0.0;
                            // The 1D minimum along t = 0 is at s = −fB0/fA00; when that is at
                            // least 1 it clamps to the vertex V1.
                            if (-fB0 >= fA00)
                            {
                                fS = 1.0;
                                lSqrDistance = fA00 + 2.0 * fB0 + fC;
                            }
                            else
                            {
                                fS = -fB0 / fA00;
                                // Putting s = −fB0/fA00 into fA00·s² + 2·fB0·s + fC leaves fB0·s +
                                // fC, the form every interior edge case uses.
                                lSqrDistance = fB0 * fS + fC;
                            }
                        }
                        else
                        {
                            fS = 0.0;
                            if (fB1 >= 0.0)
                            {
                                fT = 0.0;
                                lSqrDistance = fC;
                            }
                            else if (-fB1 >= fA11)
                            {
                                fT = 1.0;
                                lSqrDistance = fA11 + 2.0 * fB1 + fC;
                            }
                            else
                            {
                                fT = -fB1 / fA11;
                                lSqrDistance = fB1 * fT + fC;
                            }
                        }
                    }
                    else  // region 3
                    {
                        // Region 3 has its minimum on the s = 0 edge (V0 to V2), with t =
                        // −fB1/fA11 clamped to [0, 1].
                        fS = 0.0;
                        if (fB1 >= 0.0)
                        {
                            fT = 0.0;
                            lSqrDistance = fC;
                        }
                        else if (-fB1 >= fA11)
                        {
                            fT = 1.0;
                            lSqrDistance = fA11 + 2.0 * fB1 + fC;
                        }
                        else
                        {
                            fT = -fB1 / fA11;
                            lSqrDistance = fB1 * fT + fC;
                        }
                    }
                }
                else if (fT < 0.0)  // region 5
                {
                    // Region 5 has its minimum on the t = 0 edge (V0 to V1), with s = −fB0/fA00
                    // clamped to [0, 1].
                    fT = 0.0;
                    if (fB0 >= 0.0)
                    {
                        fS = 0.0;
                        lSqrDistance = fC;
                    }
                    else if (-fB0 >= fA00)
                    {
                        fS = 1.0;
                        lSqrDistance = fA00 + 2.0 * fB0 + fC;
                    }
                    else
                    {
                        fS = -fB0 / fA00;
                        lSqrDistance = fB0 * fS + fC;
                    }
                }
                else  // region 0
                {
                    // minimum at interior point
                    double fInvDet = 1.0 / fDet;
                    // Only here are fS and fT scaled back to true parameters, because the
                    // unconstrained minimum already lies inside the triangle.
                    fS *= fInvDet;
                    fT *= fInvDet;
                    lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                }
            }
            else
            {
                double fTmp0, fTmp1, fNumer, fDenom;

                if (fS < 0.0)  // region 2
                {
                    // fTmp0 and fTmp1 are half the partial derivatives of Q in s and t at the
                    // corner V2 (s=0, t=1); if moving toward V1 lowers Q more, the minimum is on
                    // the edge s + t = 1, otherwise it is on s = 0.
                    fTmp0 = fA01 + fB0;
                    fTmp1 = fA11 + fB1;
                    if (fTmp1 > fTmp0)
                    {
                        fNumer = fTmp1 - fTmp0;
                        // This denominator equals the squared length of the edge V1–V2, and the
                        // numerator is the curvature-scaled step from V2 along that edge; a ratio
                        // of 1 or more clamps to V1.
                        fDenom = fA00 - 2.0 * fA01 + fA11;
                        if (fNumer >= fDenom)
                        {
                            fS = 1.0;
                            fT = 0.0;
                            lSqrDistance = fA00 + 2.0 * fB0 + fC;
                        }
                        else
                        {
                            fS = fNumer / fDenom;
                            fT = 1.0 - fS;
                            lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                        }
                    }
                    else
                    {
                        fS = 0.0;
                        if (fTmp1 <= 0.0)
                        {
                            fT = 1.0;
                            lSqrDistance = fA11 + 2.0 * fB1 + fC;
                        }
                        else if (fB1 >= 0.0)
                        {
                            fT = 0.0;
                            lSqrDistance = fC;
                        }
                        else
                        {
                            fT = -fB1 / fA11;
                            lSqrDistance = fB1 * fT + fC;
                        }
                    }
                }
                else if (fT < 0.0)  // region 6
                {
                    // Mirror of region 2 with the roles of s and t swapped: the corner tested is
                    // V1 (s=1, t=0), and it chooses between the edge s + t = 1 and the edge t = 0.
                    fTmp0 = fA01 + fB1;
                    fTmp1 = fA00 + fB0;
                    if (fTmp1 > fTmp0)
                    {
                        fNumer = fTmp1 - fTmp0;
                        fDenom = fA00 - 2.0 * fA01 + fA11;
                        if (fDenom <= fNumer)
                        {
                            fT = 1.0;
                            fS = 0.0;
                            lSqrDistance = fA11 + 2.0 * fB1 + fC;
                        }
                        else
                        {
                            fT = fNumer / fDenom;
                            fS = 1.0 - fT;
                            lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                        }
                    }
                    else
                    {
                        fT = 0.0;
                        if (fTmp1 <= 0.0)
                        {
                            fS = 1.0;
                            lSqrDistance = fA00 + 2.0 * fB0 + fC;
                        }
                        else if (fB0 >= 0.0)
                        {
                            fS = 0.0;
                            lSqrDistance = fC;
                        }
                        else
                        {
                            fS = -fB0 / fA00;
                            lSqrDistance = fB0 * fS + fC;
                        }
                    }
                }
                else  // region 1
                {
                    // The minimum lies on the edge s + t = 1, with s = fNumer/fDenom clamped to
                    // [0, 1]. Example: V0=(0,0,0), V1=(1,0,0), V2=(0,1,0), point=(2,0,0) give
                    // fB0=−2, fS=2, fT=0, fNumer=3 and fDenom=2, so s clamps to 1, the closest
                    // point is V1 and the squared distance is 1 − 4 + 4 = 1.
                    fNumer = fA11 + fB1 - fA01 - fB0;
                    if (fNumer <= 0.0)
                    {
                        fS = 0.0;
                        fT = 1.0;
                        lSqrDistance = fA11 + 2.0 * fB1 + fC;
                    }
                    else
                    {
                        fDenom = fA00 - 2.0 * fA01 + fA11;
                        if (fNumer >= fDenom)
                        {
                            fS = 1.0;
                            fT = 0.0;
                            lSqrDistance = fA00 + 2.0 * fB0 + fC;
                        }
                        else
                        {
                            fS = fNumer / fDenom;
                            fT = 1.0 - fS;
                            lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                        }
                    }
                }
            }

            // Rebuilds the closest point from the final clamped s and t.
            closestPoint = V0 + fS * kEdge0 + fT * kEdge1;
            // Ordered as weights for V0, V1, V2, so PointAt(baryCoords) returns closestPoint.
            baryCoords = new Point( 1.0 - fS - fT, fS, fT);
            // The expanded quadratic can come out slightly negative through round-off when the
            // point lies on the triangle, so it is clamped at zero.
            return Math.Max(lSqrDistance, 0);
        }
        /// <summary>
        /// Repeats the region logic of the overload above but returns only the squared distance; a
        /// change to any region's rule must be made in both to keep their results equal.
        /// </summary>
        public double GetSqrDistance(Point point)
        {
            Vector kDiff = new Vector(point, V0);
            Vector kEdge0 = new Vector(V0, V1);
            Vector kEdge1 = new Vector(V0, V2);
            double fA00 = kEdge0.SqrNorm;
            double fA01 = kEdge0 * kEdge1;
            double fA11 = kEdge1.SqrNorm;
            double fB0 = kDiff * kEdge0;
            double fB1 = kDiff * kEdge1;
            double fC = kDiff.SqrNorm;
            double fDet = Math.Abs(fA00 * fA11 - fA01 * fA01);
            double fS = fA01 * fB1 - fA11 * fB0;
            double fT = fA01 * fB0 - fA00 * fB1;

            double lSqrDistance;
            if (fS + fT <= fDet)
            {
                if (fS < 0.0)
                {
                    if (fT < 0.0)  // region 4
                    {
                        if (fB0 < 0.0)
                        {
                            fT = 0.0;
                            if (-fB0 >= fA00)
                            {
                                fS = 1.0;
                                lSqrDistance = fA00 + 2.0 * fB0 + fC;
                            }
                            else
                            {
                                fS = -fB0 / fA00;
                                lSqrDistance = fB0 * fS + fC;
                            }
                        }
                        else
                        {
                            fS = 0.0;
                            if (fB1 >= 0.0)
                            {
                                fT = 0.0;
                                lSqrDistance = fC;
                            }
                            else if (-fB1 >= fA11)
                            {
                                fT = 1.0;
                                lSqrDistance = fA11 + 2.0 * fB1 + fC;
                            }
                            else
                            {
                                fT = -fB1 / fA11;
                                lSqrDistance = fB1 * fT + fC;
                            }
                        }
                    }
                    else  // region 3
                    {
                        fS = 0.0;
                        if (fB1 >= 0.0)
                        {
                            fT = 0.0;
                            lSqrDistance = fC;
                        }
                        else if (-fB1 >= fA11)
                        {
                            fT = 1.0;
                            lSqrDistance = fA11 + 2.0 * fB1 + fC;
                        }
                        else
                        {
                            fT = -fB1 / fA11;
                            lSqrDistance = fB1 * fT + fC;
                        }
                    }
                }
                else if (fT < 0.0)  // region 5
                {
                    fT = 0.0;
                    if (fB0 >= 0.0)
                    {
                        fS = 0.0;
                        lSqrDistance = fC;
                    }
                    else if (-fB0 >= fA00)
                    {
                        fS = 1.0;
                        lSqrDistance = fA00 + 2.0 * fB0 + fC;
                    }
                    else
                    {
                        fS = -fB0 / fA00;
                        lSqrDistance = fB0 * fS + fC;
                    }
                }
                else  // region 0
                {
                    // minimum at interior point
                    double fInvDet = 1.0 / fDet;
                    fS *= fInvDet;
                    fT *= fInvDet;
                    lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                }
            }
            else
            {
                double fTmp0, fTmp1, fNumer, fDenom;

                if (fS < 0.0)  // region 2
                {
                    fTmp0 = fA01 + fB0;
                    fTmp1 = fA11 + fB1;
                    if (fTmp1 > fTmp0)
                    {
                        fNumer = fTmp1 - fTmp0;
                        fDenom = fA00 - 2.0 * fA01 + fA11;
                        if (fNumer >= fDenom)
                        {
                            fS = 1.0;
                            fT = 0.0;
                            lSqrDistance = fA00 + 2.0 * fB0 + fC;
                        }
                        else
                        {
                            fS = fNumer / fDenom;
                            fT = 1.0 - fS;
                            lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                        }
                    }
                    else
                    {
                        fS = 0.0;
                        if (fTmp1 <= 0.0)
                        {
                            fT = 1.0;
                            lSqrDistance = fA11 + 2.0 * fB1 + fC;
                        }
                        else if (fB1 >= 0.0)
                        {
                            fT = 0.0;
                            lSqrDistance = fC;
                        }
                        else
                        {
                            fT = -fB1 / fA11;
                            lSqrDistance = fB1 * fT + fC;
                        }
                    }
                }
                else if (fT < 0.0)  // region 6
                {
                    fTmp0 = fA01 + fB1;
                    fTmp1 = fA00 + fB0;
                    if (fTmp1 > fTmp0)
                    {
                        fNumer = fTmp1 - fTmp0;
                        fDenom = fA00 - 2.0 * fA01 + fA11;
                        if (fDenom <= fNumer)
                        {
                            fT = 1.0;
                            fS = 0.0;
                            lSqrDistance = fA11 + 2.0 * fB1 + fC;
                        }
                        else
                        {
                            fT = fNumer / fDenom;
                            fS = 1.0 - fT;
                            lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                        }
                    }
                    else
                    {
                        fT = 0.0;
                        if (fTmp1 <= 0.0)
                        {
                            fS = 1.0;
                            lSqrDistance = fA00 + 2.0 * fB0 + fC;
                        }
                        else if (fB0 >= 0.0)
                        {
                            fS = 0.0;
                            lSqrDistance = fC;
                        }
                        else
                        {
                            fS = -fB0 / fA00;
                            lSqrDistance = fB0 * fS + fC;
                        }
                    }
                }
                else  // region 1
                {
                    fNumer = fA11 + fB1 - fA01 - fB0;
                    if (fNumer <= 0.0)
                    {
                        fS = 0.0;
                        fT = 1.0;
                        lSqrDistance = fA11 + 2.0 * fB1 + fC;
                    }
                    else
                    {
                        fDenom = fA00 - 2.0 * fA01 + fA11;
                        if (fNumer >= fDenom)
                        {
                            fS = 1.0;
                            fT = 0.0;
                            lSqrDistance = fA00 + 2.0 * fB0 + fC;
                        }
                        else
                        {
                            fS = fNumer / fDenom;
                            fT = 1.0 - fS;
                            lSqrDistance = fS * (fA00 * fS + fA01 * fT + 2.0 * fB0) + fT * (fA01 * fS + fA11 * fT + 2.0 * fB1) + fC;
                        }
                    }
                }
            }

            // Same round-off clamp as the overload with outputs.
            return Math.Max(lSqrDistance, 0);
        }
    }
};
