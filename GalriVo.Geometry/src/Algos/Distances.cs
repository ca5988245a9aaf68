/*
 * Closest-point helpers built only from dot products: one finds the nearest points between two
 * segments and returns their squared distance, the other finds the point of a triangle nearest a
 * given point. Neither allocates.
 */
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos
{
	internal static class Distances
	{

		/// <summary>
		/// Squared length under which a segment is treated as a single point.
		/// </summary>
		private const double EPSILON = 0.000000001d;

		public static double Clamp(double n, double min, double max)
		{
			if (n < min) { return min; }
			else if (n > max) { return max; }
			return n;
		}

		/// <summary>
		/// s and t are the clamped parameters in [0,1] along each segment and c1 and c2 the
		/// matching points; zero-length segments are handled before any division by a or e.
		/// </summary>
		public static double ClosestPtSegmentSegment(Point p1, Point q1, Point p2, Point q2, ref double s, ref double t, ref Point c1, ref Point c2)
		{
			Vector d1 = new Vector(p1, q1);
			Vector d2 = new Vector(p2, q2);
			Vector r = new Vector(p2, p1);
			double a = d1 * d1;
			double e = d2 * d2;
			double f = d2 * r;

			if (a <= EPSILON && e <= EPSILON)
			{
				s = t = 0.0;
				c1 = p1;
				c2 = p2;
				return c1.GetSqrDistance(c2);
			}
			if (a <= EPSILON)
			{
				s = 0.0; t = f / e;
				t = Clamp(t, 0.0, 1.0);
			}
			else
			{
				double c = d1 * r;
				if (e <= EPSILON)
				{
					t = 0.0;
					s = Clamp(-c / a, 0.0, 1.0);
				}
				else
				{
					double b = d1 * d2;
					double denom = a * e - b * b;
					// Parallel segments give a zero denominator, so s starts at 0 and t is solved
					// from it.
					if (denom != 0.0)
					{
						s = Clamp((b * f - c * e) / denom, 0.0, 1.0);
					}
					else
					{
						s = 0.0;
					}

					// When t falls outside [0,1] it is clamped and s recomputed for that end, so
					// both stay within their segments.
					t = (b * s + f) / e;
					if (t < 0.0)
					{
						t = 0.0;
						s = Clamp(-c / a, 0.0, 1.0);
					}
					else if (t > 1.0)
					{
						t = 1.0;
						s = Clamp((b - c) / a, 0.0, 1.0);
					}
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
			return c1.GetSqrDistance(c2);
		}

		/// <summary>
		/// Tests the vertex regions of a, b and c, then the edge regions of AB, AC and BC,
		/// returning at the first match; a point passing none projects inside.
		/// </summary>
		public static Point ClosestPtPointTriangle(Point p, Point a, Point b, Point c)
		{
			Vector ab = new Vector(a, b);
			Vector ac = new Vector(a, c);
			Vector ap = new Vector(a, p);
			double d1 = ab * ap;
			double d2 = ac * ap;
			if (d1 <= 0.0 && d2 <= 0.0) return a;	// BARYCENTRIC  (1,0,0)

			Vector bp = new Vector(b, p);
			double d3 = ab * bp;
			double d4 = ac * bp;
			if (d3 >= 0.0f && d4 <= d3) return b;	// BARYCENTRIC  (0,1,0)

			double vc = d1 * d4 - d3 * d2;
			if (vc <= 0.0 && d1 >= 0.0 && d3 <= 0.0) //AB
			{
				double v = d1 / (d1 - d3);
				return a + v * ab; // BARYCENTRIC  (1-v,v,0)
			}

			Vector cp = new Vector(c, p);
			double d5 = ab * cp;
			double d6 = ac * cp;
			if (d6 >= 0.0f && d5 <= d6) return c;	// BARYCENTRIC  (0,0,1)

			double vb = d5 * d2 - d1 * d6;
			if (vb <= 0.0 && d2 >= 0.0 && d6 <= 0.0) //AC
			{
				double w = d2 / (d2 - d6);
				return a + w * ac; // BARYCENTRIC  (1-w,0,w)
			}

			double va = d3 * d6 - d5 * d4;
			if (va <= 0.0 && (d4 - d3) >= 0.0 && (d5 - d6) >= 0.0) // BC
			{
				double w = (d4 - d3) / (d4 - d3 + (d5 - d6));
				return b + w * (c - b); // BARYCENTRIC  (0,1-w,w)
			}

			// INSIDE
			double denom = 1.0 / (va + vb + vc);
			double v2 = vb * denom;
			double w2 = vc * denom;
			return a + ab * v2 + ac * w2; // BARYCENTRIC  (1-v-w,v,w)
		}
	}
}
