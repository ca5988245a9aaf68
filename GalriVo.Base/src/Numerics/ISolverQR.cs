namespace GalriVo.Base.Numerics
{
    /// <summary>
    /// QR solver interface
    /// </summary>
    public interface ISolverQR
    {
        /// <summary>
        /// Get the Q matrix
        /// </summary>
        IMatrix Q { get; }

        /// <summary>
        /// Get the R matrix
        /// </summary>
        IMatrix R { get; }

        /// <summary>
        /// Get the K matrix
        /// </summary>
        IMatrix K { get; }

        /// <summary>
        /// Factorize a matrix
        /// </summary>
        /// <param name="inMatrix"></param>
        /// <param name="inRowDim"></param>
        /// <param name="inColDim"></param>
        void Factorize(IMatrix inMatrix, int inRowDim, int inColDim);

        /// <summary>
        /// Solve with the factorized matrix
        /// </summary>
        /// <param name="inInput"></param>
        /// <param name="ioResult"></param>
        void Solve(IVector inInput, IVector ioResult);
    }
}
