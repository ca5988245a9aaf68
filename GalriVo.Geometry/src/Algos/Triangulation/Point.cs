namespace GalriVo.Geometry.Algos.Triangulation {

	/// <summary>
	/// A 2D point to triangulate, with the index of the loop it lies on (-1 for a point on no loop).
	/// </summary>
	public struct Point {

		/// <summary>
		/// The X coordinate.
		/// </summary>
		public double X;

		/// <summary>
		/// The Y coordinate.
		/// </summary>
		public double Y;

		/// <summary>
		/// The index of the loop the point lies on, or -1.
		/// </summary>
		public int LoopId;

		/// <summary>
		/// Initializes a new instance of the <see cref="Point"/> struct.
		/// </summary>
		/// <param name="inX">The X coordinate.</param>
		/// <param name="inY">The Y coordinate.</param>
		/// <param name="inLoopId">The index of the loop, or -1.</param>
		public Point(double inX, double inY, int inLoopId) {
			this.X = inX;
			this.Y = inY;
			this.LoopId = inLoopId;
		}
	}
}
