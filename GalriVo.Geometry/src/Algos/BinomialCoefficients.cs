namespace GalriVo.Geometry.Algos
{
    /// <summary>
    ///     <para>
    ///         Provides access to already computed binomial coefficients.
    ///     </para>
    /// </summary>
    public static class BinomialCoefficients
    {
        #region Constants

        /// <summary>
        /// <para>
        /// The Maximum degree (n max) of available precomputed binomial coefficients.
        /// </para>
        /// </summary>
        public const int DegreeMax = 30;

        #endregion

        #region Fields

        /// <summary>
        ///     <para>
        ///         Binomial coefficients tables.
        ///     </para>
        /// </summary>
        static double[,] coefs;

        #endregion

        #region Constructors

        static BinomialCoefficients()
        {
            // Square table indexed [n, k] with 0 <= k <= n <= DegreeMax. Indices outside 0..30
            // throw IndexOutOfRangeException from Get. Cells with k > n stay 0.
            coefs = new double[DegreeMax + 1, DegreeMax + 1];

            coefs[0, 0] = 1.0;

            // Row n is built from row n - 1 with Pascal's rule. For example, row 4 is 1, 4, 6, 4,
            // 1, where 6 = 3 + 3.
            for (int n = 1; n <= DegreeMax; n++)
            {
                for (int k = 1; k < n; k++)
                {
                    coefs[n, k] = coefs[n - 1, k] + coefs[n - 1, k - 1];
                }
                // Both edges of each row are set after the inner loop, which only fills 1 <= k <
                // n.
                coefs[n, n] = coefs[n, 0] = 1.0;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// <para>
        /// Gets a binomial coefficient for a given degree n and order k.
        /// </para>
        /// </summary>
        /// <param name="inN">The Binomial degree.</param>
        /// <param name="inK">The Binomial order.</param>
        public static double Get(int inN, int inK)
        {
            // No range check; out-of-range indices throw from the array access.
            return coefs[inN, inK];
        }

        #endregion
    }
}
