namespace GalriVo.Geometry.Algos.Triangulation {

	/// <summary>
	/// A triangle given by the indices of its three points in a point list.
	/// </summary>
	public struct IntegerTriangle {

		/// <summary>
		/// Index of the first point.
		/// </summary>
		public int A;

		/// <summary>
		/// Index of the second point.
		/// </summary>
		public int B;

		/// <summary>
		/// Index of the third point.
		/// </summary>
		public int C;

		/// <summary>
		/// Initializes a new instance of the <see cref="IntegerTriangle"/> struct.
		/// </summary>
		/// <param name="inA">Index of the first point.</param>
		/// <param name="inB">Index of the second point.</param>
		/// <param name="inC">Index of the third point.</param>
		public IntegerTriangle(int inA, int inB, int inC) {
			this.A = inA;
			this.B = inB;
			this.C = inC;
		}
	}
}
