using GalriVo.Base.Extensions;

namespace GalriVo.Base.Numerics
{
    /// <summary>
    /// LinearSystemSolver
    /// </summary>
    public static class LinearSystemSolver
    {
        /// <summary>
        /// Solve one variable.
        /// </summary>
        /// <param name="inA00">a00</param>
        /// <param name="inB0">b0</param>
        /// <param name="outX0">x0 result</param>
        public static void Solve1D(double inA00, double inB0, out double outX0)
        {
            // Plain division. When a00 is 0 the result is infinity or NaN; no exception is thrown.
            outX0 = inB0 / inA00;
        }
        /// <summary>
        /// Solve two variables.
        /// </summary>
        /// <param name="inA00">a00</param>
        /// <param name="inA01">a01</param>
        /// <param name="inA10">a10</param>
        /// <param name="inA11">a11</param>
        /// <param name="inB0">b0</param>
        /// <param name="inB1">b1</param>
        /// <param name="outX0">x0 result</param>
        /// <param name="outX1">x1 result</param>
        public static void Solve2D(double inA00, double inA01, double inA10, double inA11, double inB0, double inB1, out double outX0, out double outX1)
        {
            // Cramer's rule. For 2x+y=5 and x+3y=10, det = 2*3 - 1*1 = 5, so x0 = (3*5 - 1*10)/5 =
            // 1 and x1 = (2*10 - 1*5)/5 = 3.
            double det = inA00 * inA11 - inA10 * inA01;
            // A singular system (det = 0) yields infinity or NaN rather than an exception, so
            // callers must check det or the results.
            outX0 = (inA11 * inB0 - inA01 * inB1) / det;
            outX1 = (inA00 * inB1 - inA10 * inB0) / det;
        }
        /// <summary>
        /// Solve three variables.
        /// </summary>
        /// <param name="inA00">a00</param>
        /// <param name="inA01">a01</param>
        /// <param name="inA02">a02</param>
        /// <param name="inA10">a10</param>
        /// <param name="inA11">a11</param>
        /// <param name="inA12">a12</param>
        /// <param name="inA20">a20</param>
        /// <param name="inA21">a21</param>
        /// <param name="inA22">a22</param>
        /// <param name="inB0">b0</param>
        /// <param name="inB1">b1</param>
        /// <param name="inB2">b2</param>
        /// <param name="outX0">x0 result</param>
        /// <param name="outX1">x1 result</param>
        /// <param name="outX2">x2 result</param>
        public static void Solve3D
        (
            double inA00,
            double inA01,
            double inA02,
            double inA10,
            double inA11,
            double inA12,
            double inA20,
            double inA21,
            double inA22,
            double inB0,
            double inB1,
            double inB2,
            out double outX0,
            out double outX1,
            out double outX2
        )
        {
            // v1, v2 and v3 are the 2x2 minors of the first row. The determinant expands along
            // that row with alternating signs.
            double v1 = inA11 * inA22 - inA21 * inA12;
            double v2 = inA10 * inA22 - inA20 * inA12;
            double v3 = inA10 * inA21 - inA20 * inA11;
            double det = inA00 * v1 - inA01 * v2 + inA02 * v3;
            double v4 = inB2 * inA12 - inB1 * inA22;
            double v5 = inB2 * inA11 - inB1 * inA21;
            double v6 = inA20 * inB1 - inA10 * inB2;
            // Cramer's rule: each numerator is the determinant with the matching column replaced
            // by b. A det of 0 gives infinity or NaN with no exception.
            outX0 = (inA01 * v4 + inB0 * v1 - inA02 * v5) / det;
            outX1 = (-inB0 * v2 - inA00 * v4 - inA02 * v6) / det;
            outX2 = (inA01 * v6 + inA00 * v5 + inB0 * v3) / det;
        }
    }
}
