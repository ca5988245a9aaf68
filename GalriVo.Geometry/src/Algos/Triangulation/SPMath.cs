namespace GalriVo.Geometry.Algos.Triangulation {

	/// <summary>
	/// Number helpers of the triangulators.
	/// </summary>
	internal static class SPMath {

		/// <summary>
		/// Gets the smallest prime number greater than or equal to the given number (2 for anything smaller).
		/// </summary>
		/// <param name="inMin">The number.</param>
		/// <returns>The prime number.</returns>
		internal static int GetPrime(int inMin) {
			if (inMin <= 2) {
				return 2;
			}
			int candidate = inMin % 2 == 0 ? inMin + 1 : inMin;
			while (!IsPrime(candidate)) {
				candidate += 2;
			}
			return candidate;
		}

		private static bool IsPrime(int inOdd) {
			for (int divisor = 3; (long)divisor * divisor <= inOdd; divisor += 2) {
				if (inOdd % divisor == 0) {
					return false;
				}
			}
			return true;
		}
	}
}
