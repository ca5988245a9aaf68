using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.Triangulation {

	/// <summary>
	/// A closed loop of points to triangulate: the outer loop, or an inner loop (a hole).
	/// </summary>
	public class Contour {

		/// <summary>
		/// Initializes a new instance of the <see cref="Contour"/> class.
		/// </summary>
		/// <param name="inPoints">The points of the loop, in order; the last one joins the first.</param>
		/// <param name="inInnerLoop"><c>true</c> for a hole.</param>
		public Contour(List<Point> inPoints, bool inInnerLoop) {
			this.Points = inPoints;
			this.InnerLoop = inInnerLoop;
		}

		/// <summary>
		/// Gets the points of the loop.
		/// </summary>
		public List<Point> Points { get; }

		/// <summary>
		/// Gets a value indicating whether the loop is a hole.
		/// </summary>
		public bool InnerLoop { get; }

		/// <summary>
		/// Determines whether the point lies inside the loop (even-odd rule on a horizontal ray).
		/// </summary>
		/// <param name="inPoint">The point.</param>
		/// <returns><c>true</c> if the point is inside.</returns>
		public bool IsInside(Point inPoint) {
			bool inside = false;
			int count = this.Points.Count;
			for (int i = 0, j = count - 1; i < count; j = i++) {
				Point pi = this.Points[i];
				Point pj = this.Points[j];
				if ((pi.Y > inPoint.Y) != (pj.Y > inPoint.Y)
					&& inPoint.X < (pj.X - pi.X) * (inPoint.Y - pi.Y) / (pj.Y - pi.Y) + pi.X) {
					inside = !inside;
				}
			}
			return inside;
		}
	}
}
