using System;
using System.Collections.Generic;

namespace GalriVo.Base.Numerics
{
    /// <summary>
    /// Vector interface
    /// </summary>
    public interface IVector
    {
        /// <summary>
        /// Get or set a specific element
        /// </summary>
        /// <param name="inIndex"></param>
        /// <returns></returns>
        double this[int inIndex] { get; set; }

        /// <summary>
        /// Get the no-zeros element count
        /// </summary>
        /// <returns></returns>
        int Count { get; }

        /// <summary>
        /// Get the squared norm
        /// </summary>
        /// <returns></returns>
        double SqrNorm { get; }

        /// <summary>
        /// Get the L2 norm
        /// </summary>
        double Norm { get; }

        /// <summary>
        /// Clear the vector
        /// </summary>
        void Clear();

        /// <summary>
        /// Multiply
        /// </summary>
        /// <param name="inScalar"></param>
        /// <returns></returns>
        IVector Multiply(double inScalar);

        /// <summary>
        /// Compute the negate
        /// </summary>
        /// <returns></returns>
        IVector Negate();

        /// <summary>
        /// Subtract
        /// </summary>
        /// <param name="inScalar"></param>
        /// <returns></returns>
        IVector Subtract(double inScalar);

        /// <summary>
        /// Divide
        /// </summary>
        /// <param name="inScalar"></param>
        /// <returns></returns>
        IVector Divide(double inScalar);

        /// <summary>
        /// Compute the addition of this and a scalar
        /// </summary>
        /// <param name="inScalar"></param>
        /// <returns></returns>
        IVector Add(double inScalar);

        /// <summary>
        /// Compute the addition of this, a scalar and a vector
        /// </summary>
        /// <remarks>
        /// this += (inScalar * inVector)
        /// </remarks>
        /// <param name="inScalar"></param>
        /// <param name="inVector"></param>
        void Add(double inScalar, IVector inVector);

        /// <summary>
        /// Compute the addition of this and a vector
        /// </summary>
        /// <param name="inVector"></param>
        void Add(IVector inVector);

        /// <summary>
        /// Enumere all elements
        /// </summary>
        /// <returns></returns>
        IEnumerable<double> Enumerate();

        /// <summary>
        /// Enumerate no-zero elements
        /// </summary>
        /// <returns></returns>
        IEnumerable<double> EnumerateNonZero();

        /// <summary>
        /// Enumerate no-zero indexed elements
        /// </summary>
        /// <returns></returns>
        IEnumerable<Tuple<int, double>> EnumerateNonZeroIndexed();

        /// <summary>
        /// Clone this
        /// </summary>
        /// <returns></returns>
        IVector Clone();
    }
}
