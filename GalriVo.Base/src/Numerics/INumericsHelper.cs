using GalriVo.Core.Helpers;
using System;

namespace GalriVo.Base.Numerics
{
    /// <summary>
    /// Numerics helper interface
    /// </summary>
    public interface INumericsHelper : IHelper
    {
        /// <summary>
        /// Create a dense matrix by rows and columns length
        /// </summary>
        /// <param name="inRows"></param>
        /// <param name="inColums"></param>
        /// <returns></returns>
        IMatrix CreateDenseMatrix(int inRows, int inColums);

        /// <summary>
        /// Create a dense matrix by rows and columns length.
        /// All columns are initialised with the specified function
        /// </summary>
        /// <param name="inRows"></param>
        /// <param name="inColums"></param>
        /// <param name="inInitFunc"></param>
        /// <returns></returns>
        IMatrix CreateDenseMatrix(int inRows, int inColums, System.Func<int, int, double> inInitFunc);

        /// <summary>
        /// Create a dense matrix from a 2D array
        /// </summary>
        /// <param name="inArray"></param>
        /// <returns></returns>
        IMatrix CreateDenseMatrixFromArray(double[,] inArray);

        /// <summary>
        /// Create a sparse matrix by rows and columns length
        /// </summary>
        /// <param name="inRows"></param>
        /// <param name="inColums"></param>
        /// <returns></returns>
        IMatrix CreateSparseMatrix(int inRows, int inColums);

        /// <summary>
        /// Create a sparse matrix by rows and columns length.
        /// All columns are initialised with the specified function
        /// </summary>
        /// <param name="inRows"></param>
        /// <param name="inColums"></param>
        /// <param name="inInitFunc"></param>
        /// <returns></returns>
        IMatrix CreateSparseMatrix(int inRows, int inColums, System.Func<int, int, double> inInitFunc);

        /// <summary>
        /// Create a QR solver
        /// </summary>
        /// <returns></returns>
        ISolverQR CreateSolverQR();

        /// <summary>
        /// Create a sparse matrix from a 2D array
        /// </summary>
        /// <param name="inArray"></param>
        /// <returns></returns>
        IMatrix CreateSparseMatrixFromArray(double[,] inArray);


        /// <summary>
        /// Create a dense vector by size
        /// </summary>
        /// <param name="inSize"></param>
        /// <returns></returns>
        IVector CreateDenseVector(int inSize);

        /// <summary>
        /// Create a dense vector by size.
        /// Initialize elements with the specified function
        /// </summary>
        /// <param name="inSize"></param>
        /// <param name="inInitFunc"></param>
        /// <returns></returns>
        IVector CreateDenseVector(int inSize, System.Func<int, double> inInitFunc);

        /// <summary>
        /// Create a dense vector from an array
        /// </summary>
        /// <param name="inArray"></param>
        /// <returns></returns>
        IVector CreateDenseVectorFromArray(double[] inArray);

        /// <summary>
        /// Create a sparse vector by size
        /// </summary>
        /// <param name="inSize"></param>
        /// <returns></returns>
        IVector CreateSparseVector(int inSize);

        /// <summary>
        /// Create a sparse vector by size.
        /// Initialize elements with the specified function
        /// </summary>
        /// <param name="inSize"></param>
        /// <param name="inInitFunc"></param>
        /// <returns></returns>
        IVector CreateSparseVector(int inSize, System.Func<int, double> inInitFunc);

        /// <summary>
        /// Create a sparse vector from an array
        /// </summary>
        /// <param name="inArray"></param>
        /// <returns></returns>
        IVector CreateSparseVectorFromArray(double[] inArray);

        /// <summary>
        /// Get the best fitting line describe by an array of coordinates
        /// </summary>
        /// <param name="inXCoordinates"></param>
        /// <param name="inYCoordinates"></param>
        Tuple<double,double> LeastSquaresFittingLine(double[] inXCoordinates, double[] inYCoordinates);
        /// <summary>
        /// Get the best fitting line describe by an array of coordinates.
        /// Compute the correlation coefficient
        /// </summary>
        /// <param name="inXCoordinates"></param>
        /// <param name="inYCoordinates"></param>
       Tuple<double, double> LeastSquaresFittingLine(double[] inXCoordinates, double[] inYCoordinates, out double outCorrelationCoefficient);
    }
}
