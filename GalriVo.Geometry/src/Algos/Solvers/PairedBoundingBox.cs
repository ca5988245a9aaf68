using System;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos.Solvers
{
    /// <summary>
    /// Local variables for LCP solver.
    /// </summary>
    internal struct Variable
    {
        public char Name;
        public int Index;
        /// <summary>
        /// Index of the partner variable in the complementarity pair.
        /// </summary>
        public int Complementary;
        public double[] Tuple;
    }

    /// <summary>
    /// Outcome codes of the LCP solve. Only the first two mean a solution exists.
    /// </summary>
    internal enum Result
    {
        /// <summary>
        /// Return values for LCPSolver.Solve(...).
        /// </summary>
        HasTrivialSolution = 0,
        HasNonTrivialSolution = 1,
        NoSolution = 2,
        FailedToConverge = 3,
        InvalidInput = 4
    }
}
