using System;
using System.Collections.Generic;

namespace GalriVo.Base.Numerics
{
    /// <summary>
    /// Matrix interface
    /// </summary>
    public interface IMatrix
    {
        /// <summary>
        /// Clone this matrix
        /// </summary>
        /// <returns></returns>
        IMatrix Clone();

        /// <summary>
        /// Get the Raw matrix
        /// </summary>
        /// <param name="inRow"></param>
        /// <param name="inColumn"></param>
        /// <returns></returns>
        double this[int inRow, int inColumn] { get; set; }

        /// <summary>
        /// Get the rows count
        /// </summary>
        int RowCount { get; }

        /// <summary>
        /// Get the columns count
        /// </summary>
        int ColumnCount { get; }

        #region Vector product
        /// <summary>
        /// Get a specific column
        /// </summary>
        /// <param name="inIdxColumn"></param>
        /// <returns></returns>
        IVector Column(int inIdxColumn);

        /// <summary>
        /// Set a specific column
        /// </summary>
        /// <param name="inIdxColumn"></param>
        /// <param name="inColumn"></param>
        void SetColumn(int inIdxColumn, IVector inColumn);

        /// <summary>
        /// Count the non zero elements in a specific matrix column
        /// </summary>
        /// <param name="inIdxColumn"></param>
        /// <returns></returns>
        int ColumnNonZerosCount(int inIdxColumn);

        /// <summary>
        /// Clear the matrix
        /// </summary>
        void Clear();

        #endregion Vector product

        #region Matrix product

        /// <summary>
        /// Compute the determinant
        /// </summary>
        /// <returns></returns>
        double Determinant();

        /// <summary>
        /// Compute the transposate
        /// </summary>
        /// <returns></returns>
        IMatrix Transpose();

        /// <summary>
        /// Enumerate non-zero elements
        /// </summary>
        /// <returns></returns>
        IEnumerable<Tuple<int, int, double>> EnumerateNonZeroIndexed();

        #endregion Matrix product


        #region Resolution

        /// <summary>
        /// Matrix QR factorization
        /// </summary>
        /// <param name="outQ"></param>
        /// <param name="outR"></param>
        void QR(out IMatrix outQ, out IMatrix outR);


        /// <summary>
        /// Solve Ax = \input consequently on Solver settings
        /// </summary>
        /// <param name="inInput"></param>
        IVector Solve(IVector inInput);

        #endregion Resolution

        #region Project on columns

        /// <summary>
        /// Project the ```ioVectorToProject``` on the selected columns
        /// </summary>
        /// <param name="ioVectorToProject"></param>
        void ProjectOnSortedColumnsOrtho(IVector ioVectorToProject);

        /// <summary>
        /// Project the output on the selected columns
        /// </summary>
        /// <param name="inI"></param>
        /// <param name="outY"></param>
        void ProjectOnSortedColumns(int inI, IVector outY);
        /// <summary>
        /// Returns the product of this matrix and inMatrix; ColumnCount must equal
        /// inMatrix.RowCount.
        /// </summary>
        IMatrix Mult(IMatrix inMatrix);

        #endregion Project on columns


    }
}
