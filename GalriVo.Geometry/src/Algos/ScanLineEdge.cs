/*
 * Orders edges for a sweep. Horizontal edges are compared by height, and other edges by a
 * cross-product side test between one edge and the other's start point.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos
{
    struct ScanLineEdge
    {
        public Point2D p1;
        public Point2D p2;


        public static bool operator <(ScanLineEdge inEdge1, ScanLineEdge inEdge2)
        {
			//same ordonate
			if (inEdge2.p1.Y.EqualsWithTol(inEdge2.p2.Y)
				&& inEdge1.p1.Y.EqualsWithTol(inEdge1.p2.Y))
				return inEdge1.p1.Y < inEdge2.p1.Y;

			//edge2 horizontal:
			if (inEdge2.p1.Y.EqualsWithTol(inEdge2.p2.Y))
				return IsConvex(inEdge1.p1, inEdge1.p2, inEdge2.p1);

			//edge1 horizontale
			if (inEdge1.p1.Y.EqualsWithTol(inEdge1.p2.Y))
				return !IsConvex(inEdge2.p1, inEdge2.p2, inEdge1.p1);




			// When edge1 starts lower, it is less exactly when its start is not strictly left of
			// edge2's direction.
			if (inEdge1.p1.Y < inEdge2.p1.Y)
				return !IsConvex(inEdge2.p1, inEdge2.p2, inEdge1.p1);

			return IsConvex(inEdge1.p1, inEdge1.p2, inEdge2.p1);
        }


        public static bool operator >(ScanLineEdge inEdge1, ScanLineEdge inEdge2)
        {
            // Defined as the negation of <, so for any pair exactly one of < and > holds.
            return !(inEdge1 < inEdge2);
        }


		/// <summary>
		/// Sign of the 2D cross product. For example, (0,0), (1,0), (0,1) gives 1·1 − 0·0 = 1 &gt;
		/// 0, so true. Collinear points give 0, so false.
		/// </summary>
		public static bool IsConvex(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3)
        {
            //inPoint3 is above inPoint1-inPoint2
            return (inPoint3.Y - inPoint1.Y) * (inPoint2.X - inPoint1.X)
                - (inPoint3.X - inPoint1.X) * (inPoint2.Y - inPoint1.Y) > 0.0;
        }

    }
}
