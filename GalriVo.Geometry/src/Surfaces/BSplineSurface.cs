/*
 * Represents a tensor-product B-spline surface, rational when weights are present. It holds two
 * BSpline bases, a grid of control point references indexed [u][v] and a weight grid of the same
 * shape; an empty weight grid means non-rational. Periodicity, clamping and end cleanup work on U
 * and reuse that code for V by transposing the grid with ExchangeUV before and after. Point and
 * derivative evaluation sum over the nonzero basis functions using per-thread scratch buffers.
 * Point inversion shifts the control points so the target sits at the origin, runs Newton searches
 * patch by patch with bounding-box pruning, and falls back to the four boundary iso-curves.
 */
namespace GalriVo.Geometry.Surfaces {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Text;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Comparers;
    using GalriVo.Base.Editables;
    using GalriVo.Base.Geometry;
    using GalriVo.Base.Parameters.Units;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Algos;
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Meshes.Makers;
    using GalriVo.Geometry.Providers;
    using GalriVo.Base.Context;
    using GalriVo.Base.Actions;
    using GalriVo.Base.Extensions;
    using GalriVo.Geometry.Properties;
    using Unity.IL2CPP.CompilerServices;

    /// <summary>
    /// UCptsCount and VCptsCount come from the bases' NumberOfFunctions, not from the list sizes.
    /// Code that walks the grid by those counts, such as ExchangeUV and IsUWrappable, relies on the
    /// lists matching them. When weights are present they must have the same [u][v] shape as the
    /// control grid.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class BSplineSurface : Surface, IEquatable<BSplineSurface> {
        // fields
        [DataMember]
        public BSpline UBs;
        /// <summary>
        /// Basis along the second parametric direction; its function count is the expected length
        /// of every inner control-point and weight list.
        /// </summary>
        [DataMember]
        public BSpline VBs;
        /// <summary>
        /// The outer list is indexed by u and each inner list by v, so ctrlPointList[i][j] is the
        /// point at u-row i and v-column j. It has no DataMember of its own; CtrlPointListIds
        /// carries it as reference ids when serialized.
        /// </summary>
        private List<List<PointRef>> ctrlPointList; // index [U], [V]
        /// <summary>
        /// Same [u][v] layout as the control grid. An empty list marks the surface non-rational
        /// (see IsRational), which switches evaluation from weighted to plain sums.
        /// </summary>
        [DataMember]
        public List<List<double>> CtrlWeightList; // index [U], [V]

        /// <summary>
        /// Converts U to periodic in place and returns at once if U already is. When the first
        /// Degree rows repeat the last ones (IsUWrappable), WrapU does the work. Otherwise the
        /// first Degree knots and the last knot are dropped, SetIsPeriodicRaw sets the flag
        /// directly, and one trailing control row is removed, plus one weight row when rational.
        /// </summary>
        public void MakeUPeriodic() {
            if (UBs.IsPeriodic) {
                return;
            }

            if (this.IsUWrappable) {
                this.WrapU();
                return;
            }

            // preconditions checked
            this.UBs.Knots.RemoveRange(0, this.UBs.Degree);
            this.UBs.Knots.RemoveLast();
            this.UBs.SetIsPeriodicRaw(true);

            this.ctrlPointList.RemoveLast();
            if (this.IsRational) {
                this.CtrlWeightList.RemoveLast();
            }
        }

        /// <summary>
        /// Runs the U routine on the transposed surface. ExchangeUV swaps the bases and transposes
        /// points and weights, and the second ExchangeUV is required to restore the [u][v] layout
        /// that every other method indexes by.
        /// </summary>
        public void MakeVPeriodic() {
            if (VBs.IsPeriodic) {
                return;
            }
            this.ExchangeUV();
            this.MakeUPeriodic();
            this.ExchangeUV();
        }

        /// <summary>
        /// Unwraps U and then V; each step returns at once for a direction that is not periodic.
        /// </summary>
        public void MakeNonPeriodic() {
            this.MakeUNonPeriodic();
            this.MakeVNonPeriodic();
        }

        public void MakeUNonPeriodic() {
            if (!UBs.IsPeriodic) {
                return;
            }
            this.UnwrapU();
        }

        public void MakeVNonPeriodic() {
            if (!VBs.IsPeriodic) {
                return;
            }
            this.UnwrapV();
        }

        /// <summary>
        /// Asks the U basis to wrap, then drops the last Degree control rows and weight rows; a
        /// periodic basis reaches those rows by index wrap-around instead. Degree is read before
        /// Wrap() so the removed count is the degree before wrapping. Example: degree 3 with 10
        /// rows leaves 7. Precondition, which MakeUPeriodic checks through IsUWrappable: the last
        /// Degree rows duplicate the first ones.
        /// </summary>
        public void WrapU() {
            if (this.UBs.IsPeriodic) {
                return;
            }
            int shift = this.UBs.Degree;
            this.UBs.Wrap();
            for (int i = 0; i < shift; i++) {
                this.ctrlPointList.RemoveAt(this.ctrlPointList.Count - 1);
            }
            if (this.IsRational) {
                for (int i = 0; i < shift; i++) {
                    this.CtrlWeightList.RemoveAt(this.CtrlWeightList.Count - 1);
                }
            }
        }

        /// <summary>
        /// V version through the transpose, as in MakeVPeriodic.
        /// </summary>
        public void WrapV() {
            if (this.VBs.IsPeriodic) {
                return;
            }
            this.ExchangeUV();
            this.WrapU();
            this.ExchangeUV();
        }

        /// <summary>
        /// Clamps each end of the U knot vector that is not already clamped. The start is unclamped
        /// when knot 0 differs from knot Degree; the end is unclamped when the last knot differs
        /// from the one Degree places before it. Periodic bases are rejected with an exception. At
        /// each end the knot at the first interior position becomes the end value, and as many
        /// control rows and weight rows leave that end as knots are removed.
        /// </summary>
        public void ClampU() {
            if (this.UBs.IsPeriodic) {
                throw new Exception("Unable to clamp periodic Bspline.");
            }
            int nU = this.UCptsCount;
            int nV = this.VCptsCount;
            int degree = this.UBs.Degree;
            if (this.UBs.Knots[degree] != this.UBs.Knots[0]) // start
            {
                int ind = degree;
                double uclampfirstfree = this.UBs.Knots[ind];
                // If the multiplicity GetMulti reports for that knot is below Degree, one extra
                // copy is inserted ahead of its existing run.
                int msu = this.UBs.GetMulti(ind);
                if (msu < degree) {
                    this.UBs.Knots.Insert(degree - msu, uclampfirstfree); // insert
                }
                ind = 0;
                while (this.UBs.Knots[ind] != uclampfirstfree) {
                    ind++;
                }
                // ndu is the number of knots before the first copy, minus one. Those knots are
                // removed except one, which the next lines overwrite with the value, so the vector
                // still starts with it.
                int ndu = ind - 1;
                if (ndu > 0) {
                    this.UBs.Knots.RemoveRange(0, ndu);
                }
                this.UBs.Knots[0] = uclampfirstfree;
                if (ndu > 0) {
                    // One control row leaves the front per removed knot; weight rows follow only
                    // when the grid is rational.
                    for (int i = 0; i < ndu; i++) {
                        this.ctrlPointList.RemoveAt(0);
                    }
                    if (this.CtrlWeightList != null && this.CtrlWeightList.Count > 0) {
                        for (int i = 0; i < ndu; i++) {
                            this.CtrlWeightList.RemoveAt(0);
                        }
                    }
                }
            }
            //
            if (this.UBs.Knots.GetLast() != this.UBs.Knots.GetLast(-degree)) // end
            {
                // End case mirrors the start: the scan runs backwards from the last knot for the
                // last copy of the knot Degree positions from the end.
                int ind = this.UBs.Knots.Count - 1 - degree;
                double uclampfirstfree = this.UBs.Knots[ind];
                int msu = this.UBs.GetMulti(ind);
                if (msu < degree) {
                    this.UBs.Knots.Insert(ind, uclampfirstfree); // insert
                }
                ind = this.UBs.Knots.Count - 1;
                while (this.UBs.Knots[ind] != uclampfirstfree) {
                    ind--;
                }
                // ndu is the number of knots after the last copy, minus one; one trailing knot at
                // ind+1 is kept and overwritten with the value.
                int ndu = this.UBs.Knots.Count - 1 - ind - 1;
                if (ndu > 0) {
                    this.UBs.Knots.RemoveRange(ind + 2, ndu);
                }
                this.UBs.Knots[ind + 1] = uclampfirstfree;
                if (ndu > 0) {
                    for (int i = 0; i < ndu; i++) {
                        this.ctrlPointList.RemoveLast();
                    }
                    if (this.CtrlWeightList != null && this.CtrlWeightList.Count > 0) {
                        for (int i = 0; i < ndu; i++) {
                            this.CtrlWeightList.RemoveLast();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes zero-length leading and trailing spans. While knot Degree and knot Degree+1 are
        /// equal within the basis Accuracy, the first knot and the first control row (and weight
        /// row) are dropped; the end is handled symmetrically. Example, degree 2, knots
        /// [0,0,0,0,1,2,2,2]: knots 2 and 3 are both 0, so one knot and one row go, giving
        /// [0,0,0,1,2,2,2]. Then knot 2 is 0 and knot 3 is 1, so the first loop stops. Periodic
        /// bases are left untouched.
        /// </summary>
        public void CleanUEnds() {
            if (this.UBs.IsPeriodic) {
                return;
            }
            int degree = this.UBs.Degree;
            double accu = this.UBs.Accuracy;
            while (EqualsExtension.EqualsWithTolFast(UBs.Knots[degree], UBs.Knots[degree + 1], accu)) {
                this.UBs.Knots.RemoveAt(0);
                this.ctrlPointList.RemoveAt(0);
                if (this.CtrlWeightList != null && this.CtrlWeightList.Count > 0) {
                    this.CtrlWeightList.RemoveAt(0);
                }
            }
            while (EqualsExtension.EqualsWithTolFast(UBs.Knots.GetLast(-degree), UBs.Knots.GetLast(-degree - 1), accu)) {
                this.UBs.Knots.RemoveLast();
                this.ctrlPointList.RemoveLast();
                if (this.CtrlWeightList != null && this.CtrlWeightList.Count > 0) {
                    this.CtrlWeightList.RemoveLast();
                }
            }
        }

        /// <summary>
        /// V version through the transpose.
        /// </summary>
        public void CleanVEnds() {
            if (this.VBs.IsPeriodic) {
                return;
            }
            this.ExchangeUV();
            this.CleanUEnds();
            this.ExchangeUV();
        }

        public void CleanEnds() {
            this.CleanUEnds();
            this.CleanVEnds();
        }

        /// <summary>
        /// Swaps the two bases and rebuilds the control and weight grids transposed, so new[i][j]
        /// is old[j][i]. The counts are read before the swap, giving nV rows of length nU. The old
        /// lists are replaced rather than edited, while the PointRef objects are reused. Every V
        /// operation in this class is a U operation between two of these calls, so the grid must
        /// match the bases' function counts or the transposition indexes out of range.
        /// </summary>
        public void ExchangeUV() {
            int nU = this.UCptsCount;
            int nV = this.VCptsCount;

            //Swap Bases
            BSpline helper = this.UBs;
            this.UBs = this.VBs;
            this.VBs = helper;

            //Swap Control Points
            List<List<PointRef>> newCtrlPointList = new(nV);
            for (int i = 0; i < nV; i++) {
                List<PointRef> row = new(nU);
                for (int j = 0; j < nU; j++) {
                    row.Add(this.ctrlPointList[j][i]);
                }
                newCtrlPointList.Add(row);
            }
            this.ctrlPointList = newCtrlPointList;

            //Swap weights if rational
            if (this.CtrlWeightList != null && this.CtrlWeightList.Count > 0) {
                List<List<double>> newWeightList = new(nV);
                for (int i = 0; i < nV; i++) {
                    List<double> row = new(nU);
                    for (int j = 0; j < nU; j++) {
                        row.Add(this.CtrlWeightList[j][i]);
                    }
                    newWeightList.Add(row);
                }
                this.CtrlWeightList = newWeightList;
            }
        }

        /// <summary>
        /// Undoes WrapU. The basis is unwrapped first and Degree is read afterwards. References to
        /// the first Degree control rows are then appended at the end, so the trailing rows hold
        /// the very same PointRef objects as rows 0 to Degree-1. Weight rows are copied by value
        /// into new lists. CleanUEnds then trims any zero-length end spans of the unwrapped knot
        /// vector, removing rows together with knots.
        /// </summary>
        public void UnwrapU() {
            if (!this.UBs.IsPeriodic) {
                return;
            }
            this.UBs.Unwrap();
            int shift = this.UBs.Degree;
            int nv = this.VCptsCount;

            // Capacity is raised once so the appends below do not reallocate the outer list
            // repeatedly.
            this.ctrlPointList.Capacity += shift;
            for (int i = 0; i < shift; i++) {
                List<PointRef> ll = new(nv);
                for (int j = 0; j < nv; j++) {
                    ll.Add(this.ctrlPointList[i][j]);
                }
                this.ctrlPointList.Add(ll);
            }

            if (this.IsRational) {
                this.CtrlWeightList.Capacity += shift;
                for (int i = 0; i < shift; i++) {
                    List<double> ll = new(nv);
                    for (int j = 0; j < nv; j++) {
                        ll.Add(this.CtrlWeightList[i][j]);
                    }
                    this.CtrlWeightList.Add(ll);
                }
            }

            this.CleanUEnds();
        }

        /// <summary>
        /// V version through the transpose.
        /// </summary>
        public void UnwrapV() {
            if (!this.VBs.IsPeriodic) {
                return;
            }
            this.ExchangeUV();
            this.UnwrapU();
            this.ExchangeUV();
        }

        public void Unwrap() {
            this.UnwrapU();
            this.UnwrapV();
        }

        /// <summary>
        /// Packs a (u, v) start into an array and runs the general solver with two unknowns. The
        /// Il2CppSetOption attributes here and on the other solver methods turn off IL2CPP's null,
        /// array-bounds and divide-by-zero checks, so every index must already be in range.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private int iter_newton_2d(double fu, double fv, double tolc, int nbmax, NewtonMethodStruct newtonMethodStruct, Func<BSplineSurface, NewtonMethodStruct, double> fct) {
            double[] ts = new double[2] { fu, fv }; ;
            return this.iteration_newton(2, ts, tolc, nbmax, newtonMethodStruct, fct);
        }

        /// <summary>
        /// Runs up to nbmax iterations. In each one, fct evaluates at GaussSol, fills GaussMatrix
        /// and returns a residual, and Gauss applies one correction step. Return codes: 1 when a
        /// residual below tolc was reached, with the best such iterate restored into GaussSol; 0
        /// when Gauss failed; -1 when the parameters stopped moving without meeting tolc; -2 when
        /// the iteration budget ran out. Supports at most 6 unknowns, the size of the local arrays
        /// and of NewtonMethodStruct.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private int iteration_newton(int nbpar, double[] t_par, double tolc, int nbmax, NewtonMethodStruct newtonMethodStruct, Func<BSplineSurface, NewtonMethodStruct, double> fct) {
            #region declaration de var
            double[] prev = new double[6];
            double[] b_par = new double[6];
            double dist;
            double edel;
            double dx;
            int rep = 0;
            #endregion

            #region premiere eval
            for (int i = 0; i < nbpar; i++) {
                newtonMethodStruct.GaussSol[i] = t_par[i];
                // prev starts one unit away from each start value. The first measured step is
                // therefore nbpar (2 for a surface) and cannot trigger either stopping test.
                prev[i] = t_par[i] + 1;
            }
            // dx is the smallest residual seen below tolc, with 1e10 meaning none yet; rep stays
            // -2 unless another exit sets it.
            dx = 1e10;
            rep = -2;
            #endregion

            #region iteration
            for (int n = 0; n < nbmax; n++) {
                // The step from the previous iterate is measured after this evaluation, so the
                // tests below pair the current residual with the latest movement.
                edel = fct(this, newtonMethodStruct);
                dist = 0;
                for (int j = 0; j < nbpar; j++) {
                    dist += Math.Abs(prev[j] - newtonMethodStruct.GaussSol[j]);
                }

                // An early return needs both a small residual and a step below nbpar*1e-8, which
                // is 2e-8 for (u, v). Otherwise iteration continues while the best point under
                // tolerance is remembered.
                if (edel < tolc) {
                    if (edel < dx) {
                        dx = edel;
                        for (int i = 0; i < nbpar; i++) {
                            b_par[i] = newtonMethodStruct.GaussSol[i];
                        }
                    }

                    if (dist < nbpar * 1e-8) {
                        return 1;
                    }
                }
                // The stall test uses a fixed 1e-8 whatever nbpar is. Reaching it without a small
                // residual gives -1, though a remembered good point still wins at the end.
                if (dist < 1e-8) {
                    rep = -1;
                    break;
                }

                for (int i = 0; i < nbpar; i++) {
                    prev[i] = newtonMethodStruct.GaussSol[i];
                }

                // A failed step, meaning a parameter landed more than 0.1 outside its limits, ends
                // the loop with code 0.
                if (!this.Gauss(newtonMethodStruct, nbpar)) {
                    rep = 0;
                    break;
                }
            }
            #endregion

            #region fin
            // Any iterate that ever met tolc overrides the exit code, so a later failed step
            // cannot lose an earlier good point.
            if (dx < tolc) {
                for (int i = 0; i < nbpar; i++) {
                    newtonMethodStruct.GaussSol[i] = b_par[i];
                }
                return 1;
            }
            return rep;
            #endregion
        }

        /// <summary>
        /// Solves GaussMatrix, whose nbpar x nbpar block has the right-hand side in column nbpar,
        /// for a correction and adds it to GaussSol. Each parameter is then checked: more than 0.1
        /// outside its [LimGaussSol[i][0], LimGaussSol[i][1]] interval fails the step, otherwise
        /// the value is clamped into the interval. Example, limits [0, 1]: 1.05 is accepted and
        /// clamped to 1, while 1.2 returns false. Parameters before the failing one are already
        /// clamped; the failing one keeps its unclamped value.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private bool Gauss(NewtonMethodStruct newtonMethodStruct, int nbpar) {
            #region declaration de var
            // The solvers work on a flat row-major copy because Tsolve1 overwrites the matrix with
            // its factors.
            double[] tabedt = new double[nbpar * nbpar];
            double[] tabro = new double[nbpar];
            double[] tabr = new double[nbpar];
            #endregion

            #region parcour
            int h = 0;
            for (int i = 0; i < nbpar; i++)
                for (int j = 0; j < nbpar; j++) {
                    tabedt[h++] = newtonMethodStruct.GaussMatrix[i][j];
                }
            #endregion

            #region conversion
            for (int i = 0; i < nbpar; i++) {
                tabro[i] = newtonMethodStruct.GaussMatrix[i][nbpar];
            }
            #endregion

            #region select
            // One unknown is solved by a single guarded division; more unknowns go through LU
            // factorisation with pivoting.
            if (nbpar == 1) {
                BSplineSurface.Tsolve(tabedt[0], tabro[0], out tabr[0]);
            } else {
                Tsolve(nbpar, tabedt, tabro, tabr);
            }
            #endregion

            #region sol limit
            for (int i = 0; i < nbpar; i++)
                newtonMethodStruct.GaussSol[i] += tabr[i];

            for (int i = 0; i < nbpar; i++) {
                if (!inclusion_delta(newtonMethodStruct.GaussSol[i], newtonMethodStruct.LimGaussSol[i][0], newtonMethodStruct.LimGaussSol[i][1], 1e-1)) {
                    return false;
                }

                newtonMethodStruct.GaussSol[i] = Tlimit(newtonMethodStruct.LimGaussSol[i][0],
                    newtonMethodStruct.LimGaussSol[i][1],
                    newtonMethodStruct.GaussSol[i]);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// True when x lies within delta of the closed interval between x1 and x2, whichever order
        /// the bounds come in. Example: x1 = 1, x2 = 0, delta 0.1 tests -0.1 &lt;= x &lt;= 1.1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool inclusion_delta(double x, double x1, double x2, double delta)
        {
            if (x1 > x2) {
                return (x >= x2 - delta) && (x <= x1 + delta);
            }

            return (x >= x1 - delta) && (x <= x2 + delta);
        }

        /// <summary>
        /// Solves a*x = b as x = b/a through Troot. When the division is refused x is 0, so Gauss
        /// then adds no correction for that unknown.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool Tsolve(double a, double b, out double x) => Troot(a, -b, out x);

        /// <summary>
        /// Root of a*x + b = 0, that is -b/a, computed only when CanDiv allows the division.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool Troot(double a, double b, out double result) {
            if (!CanDiv(-b, a)) {
                result = 0;
                return false;
            }
            result = (-b) / a;
            return true;
        }

        /// <summary>
        /// Allows x/y only when |x| * 1e-12 &lt; |y|, which keeps the quotient's magnitude below
        /// 1e12. Example: x = 1, y = 1e-13 tests 1e-12 &lt; 1e-13, which is false, so the division
        /// is refused. y = 0 is always refused because the right side is 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool CanDiv(double x, double y) => (Math.Abs(x) * C_REAL_ACC) < Math.Abs(y);

        /// <summary>
        /// Solves the n x n system: Tsolve1 factorises a and records row swaps in p, and Tsolve2
        /// replays the swaps on b and substitutes, leaving the solution in b. The solution is then
        /// copied to x. Both a and b are overwritten.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static void Tsolve(int n, double[] a, double[] b, double[] x) {
            Tsolve1(n, a, out int[] p);
            Tsolve2(n, a, p, b);
            for (int j = 0; j < n; j++) {
                x[j] = b[j];
            }
        }

        /// <summary>
        /// Gaussian elimination with scaled partial pivoting into a combined LU layout. For column
        /// i, the pivot is the row maximising |a[j][i]| / row_norm[j], where row_norm[j] is the
        /// largest absolute entry of the row that first sat at position j. That row is swapped in
        /// from column i onward, and the multipliers are stored below the diagonal. Returns false
        /// for a near-zero row, a pivot ratio under 1e-12, or a tiny last scaled diagonal. p has
        /// n-1 entries: p[i] is the row exchanged with row i at step i.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static bool Tsolve1(int n, double[] a, out int[] p) {
            p = new int[n - 1];

            //find norm of each line
            double[] row_norm = new double[n];

            for (int i = 0; i < n; i++) {
                row_norm[i] = 0;
                for (int j = 0; j < n; j++) {
                    row_norm[i] = Math.Max(row_norm[i], Math.Abs(a[n * i + j]));//a[n*i+j] == a[i][j]
                }

                if (row_norm[i] < C_REAL_ACC) {
                    return false;
                }
            }

            for (int i = 0; i < n - 1; i++) {
                double x = 0;

                int k = i;
                for (int j = i; j < n; j++) {
                    double c = Math.Abs(a[n * j + i] / row_norm[j]);
                    if (c > x) {
                        x = c;
                        k = j;
                    }
                }
                p[i] = k;

                if (Math.Abs(x) < C_REAL_ACC) {
                    return false;
                }

                if (k != i) {
                    for (int j = i; j < n; j++) {
                        double s = a[n * k + j];
                        a[n * k + j] = a[n * i + j];
                        a[n * i + j] = s;
                    }
                }

                // Each row below the pivot keeps its multiplier in column i and has the scaled
                // pivot row subtracted from its remaining columns.
                for (int j = i + 1; j < n; j++) {
                    a[n * j + i] /= a[n * i + i];

                    for (int k2 = i + 1; k2 < n; k2++) {
                        a[n * j + k2] -= a[n * j + i] * a[n * i + k2];
                    }
                }
            }
            // Singularity check for the last pivot, which the elimination loop never selects.
            double y = a[n * n - 1] / row_norm[n - 1];
            if (Math.Abs(y) < C_REAL_ACC) {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Replays on b the row swaps and eliminations that Tsolve1 applied to a, in the same
        /// order, then back-substitutes through the upper triangle. Step i's swap must come before
        /// step i's elimination, as it did during factorisation, or the stored multipliers would
        /// meet the wrong entries of b.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static void Tsolve2(int n, double[] a, int[] p, double[] b) {
            for (int i = 0; i < n - 1; i++) {
                int k = p[i];
                if (k != i) {
                    double s = b[k];
                    b[k] = b[i];
                    b[i] = s;
                }

                for (int j = i + 1; j < n; j++) {
                    b[j] -= b[i] * a[n * j + i];
                }
            }

            b[n - 1] /= a[n * (n - 1) + (n - 1)];

            for (int i = n - 2; i >= 0; i--) {
                double s = 0;
                for (int j = i + 1; j < n; j++) {
                    s += a[n * i + j] * b[j];
                }

                b[i] = (b[i] - s) / a[n * i + i];
            }
        }

        /// <summary>
        /// Clamps x to [xmin, xmax], e.g. Tlimit(0, 1, 1.05) = 1. Called with x = 0, it gives the
        /// coordinate of a box interval nearest the origin: Tlimit(-2, 3, 0) = 0 and Tlimit(1, 3,
        /// 0) = 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double Tlimit(double xmin, double xmax, double x)
        {
            if (x < xmin) {
                return xmin;
            } else if (x > xmax) {
                return xmax;
            }

            return x;
        }

        /// <summary>
        /// Parameter ranges of both bases. ProjHelper uses them as the boundary iso-curve
        /// parameters and the patch search span.
        /// </summary>
        private void GetFirstLastParamSurface(out double outUMin, out double outUMax, out double outVMin, out double outVMax) {
            Range1D uRange = this.UBs.GetRange();
            Range1D vRange = this.VBs.GetRange();
            outUMin = uRange.Min;
            outUMax = uRange.Max;
            outVMin = vRange.Min;
            outVMax = vRange.Max;
        }

        /// <summary>
        /// Inverts one point. The patch-wise orthogonal search runs first and is returned at once
        /// when its distance is below DistTol (3e-6). Otherwise the four boundary iso-curves are
        /// tried and the closer of the two candidates is kept. The return is true only when that
        /// distance is below DistTol, but outU and outV always hold the best candidate, even on
        /// false.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private bool proj_pt_surf(ProjHelper helper, Point pt0, out double outU, out double outV, out double outDistance) {
            // First, search for an orthogonal projection on the surface
            proj_orth_pt_surf_rest(helper, pt0, this, out double tmpOutU, out double tmpOutV, out double tmpOutDistance);
            if (tmpOutDistance < DistTol) {
                outU = tmpOutU;
                outV = tmpOutV;
                outDistance = tmpOutDistance;
                return true;
            }

            // Then, search on the iso curves
            this.proj_pt_iso(helper, pt0, out double tmpOutU2, out double tmpOutV2, out double tmpOutDistance2);
            if (tmpOutDistance2 < tmpOutDistance) {
                outU = tmpOutU2;
                outV = tmpOutV2;
                outDistance = tmpOutDistance2;
            } else {
                outU = tmpOutU;
                outV = tmpOutV;
                outDistance = tmpOutDistance;
            }
            return outDistance < DistTol;
        }

        /// <summary>
        /// Projects onto the boundary iso-curves cached by the helper, in the order u start, u end,
        /// v start, v end. Distances stay squared and are compared with DistTol2, so Math.Sqrt runs
        /// only when a result is returned. A curve at fixed u yields (ud or uf, curve parameter),
        /// and a curve at fixed v yields (curve parameter, vd or vf). A later curve replaces the
        /// candidate only if it is strictly closer, and the first one within tolerance returns true
        /// at once.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private bool proj_pt_iso(ProjHelper helper, Point inPoint, out double outU, out double outV, out double outDistance) {
            double parF = 0;
            double parB = 0;
            double dist = double.MaxValue;

            //  iso u debut
            double ud;
            BSplineCurve projCurveUd = helper.GetIsoCurveUd(out ud);
            Point tmpPt = projCurveUd.FindParameterOfProjection(inPoint, true, true, out double partmp);
            double disttmp = tmpPt.GetSqrDistance(inPoint);
            if (disttmp < dist) {
                parF = ud;
                parB = partmp;
                dist = disttmp;
                if (dist < DistTol2) {
                    outU = parF;
                    outV = parB;
                    outDistance = Math.Sqrt(dist);
                    return true;
                }
            }

            //  iso u fin
            double uf;
            BSplineCurve projCurveUf = helper.GetIsoCurveUf(out uf);

            tmpPt = projCurveUf.FindParameterOfProjection(inPoint, true, true, out partmp);
            disttmp = tmpPt.GetSqrDistance(inPoint);
            if (disttmp < dist) {
                parF = uf;
                parB = partmp;
                dist = disttmp;
                if (dist < DistTol2) {
                    outU = parF;
                    outV = parB;
                    outDistance = Math.Sqrt(dist);
                    return true;
                }
            }

            //  iso v debut
            double vd;
            BSplineCurve projCurveVd = helper.GetIsoCurveVd(out vd);

            tmpPt = projCurveVd.FindParameterOfProjection(inPoint, true, true, out partmp);
            disttmp = tmpPt.GetSqrDistance(inPoint);
            if (disttmp < dist) {
                parF = partmp;
                parB = vd;
                dist = disttmp;
                if (dist < DistTol2) {
                    outU = parF;
                    outV = parB;
                    outDistance = Math.Sqrt(dist);
                    return true;
                }
            }

            //  iso v fin
            double vf;
            BSplineCurve projCurveVf = helper.GetIsoCurveVf(out vf);

            tmpPt = projCurveVf.FindParameterOfProjection(inPoint, true, true, out partmp);
            disttmp = tmpPt.GetSqrDistance(inPoint);
            if (disttmp < dist) {
                parF = partmp;
                parB = vf;
                dist = disttmp;
                if (dist < DistTol2) {
                    outU = parF;
                    outV = parB;
                    outDistance = Math.Sqrt(dist);
                    return true;
                }
            }

            outU = parF;
            outV = parB;
            outDistance = Math.Sqrt(dist);
            return false;
        }

        /// <summary>
        /// Same search as the helper-based overload, but every call builds the four iso-curves anew
        /// and compares plain, unsquared distances against DistTol.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static bool proj_pt_iso(Point inPoint, BSplineSurface inBSplineSurface, out double outU, out double outV, out double outDistance) {
            double parF = 0;
            double parB = 0;
            double dist = double.MaxValue;

            // Iso U start
            inBSplineSurface.GetFirstLastParamSurface(out double UD, out double UF, out double VD, out double VF);
            BSplineCurve projCurveUd = inBSplineSurface.Isocurve(false, UD);

            Point tmpPt = projCurveUd.FindParameterOfProjection(inPoint, true, true, out double partmp);
            double disttmp = tmpPt.GetDistance(inPoint);
            if (disttmp < dist) {
                parF = UD;
                parB = partmp;
                dist = disttmp;
                if (dist < DistTol) {
                    outU = parF;
                    outV = parB;
                    outDistance = dist;
                    return true;
                }
            }

            //  iso u fin
            BSplineCurve projCurveUf = inBSplineSurface.Isocurve(false, UF);

            tmpPt = projCurveUf.FindParameterOfProjection(inPoint, true, true, out partmp);
            disttmp = tmpPt.GetDistance(inPoint);
            if (disttmp < dist) {
                parF = UF;
                parB = partmp;
                dist = disttmp;
                if (dist < DistTol) {
                    outU = parF;
                    outV = parB;
                    outDistance = dist;
                    return true;
                }
            }
            //  iso v debut
            BSplineCurve projCurveVd = inBSplineSurface.Isocurve(true, VD);

            tmpPt = projCurveVd.FindParameterOfProjection(inPoint, true, true, out partmp);
            disttmp = tmpPt.GetDistance(inPoint);
            if (disttmp < dist) {
                parF = partmp;
                parB = VD;
                dist = disttmp;
                if (dist < DistTol) {
                    outU = parF;
                    outV = parB;
                    outDistance = dist;
                    return true;
                }
            }


            //  iso v fin
            BSplineCurve projCurveV = inBSplineSurface.Isocurve(true, VF);

            tmpPt = projCurveV.FindParameterOfProjection(inPoint, true, true, out partmp);
            disttmp = tmpPt.GetDistance(inPoint);
            if (disttmp < dist) {
                parF = partmp;
                parB = VF;
                dist = disttmp;
                if (dist < DistTol) {
                    outU = parF;
                    outV = parB;
                    outDistance = dist;
                    return true;
                }
            }

            outU = parF;
            outV = parB;
            outDistance = dist;
            return false;
        }

        /// <summary>
        /// Orthogonal projection by patches. Every control point is shifted by minus the target
        /// point, so the target becomes the origin and each distance is just a norm. The finally
        /// block shifts the points back and records the result in the helper, even when evaluation
        /// throws. Patches are visited in the order UpdateIds sets, and the scan stops at the first
        /// result below DistTol. outDistance stays double.MaxValue when no patch yields a solution.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static void proj_orth_pt_surf_rest(ProjHelper helper, Point inPoint, BSplineSurface sf, out double outU, out double outV, out double outDistance) {
            outU = 0;
            outV = 0;
            outDistance = double.MaxValue;

            // preparation
            helper.CurrentShift = new Vector(-inPoint.X, -inPoint.Y, -inPoint.Z);

            // helper.GetDerivatives also reads CurrentShift to keep its cache in unshifted
            // coordinates. The shift must therefore keep this value from Shift until the finally
            // block.
            try {
                helper.Shift(helper.CurrentShift);

                // preparation 1
                double valuedist = double.MaxValue;
                Vector pt = Vector.V0;

                // preparation 2
                bool end = false;
                // UpdateIds reorders uids and vids around the previous result. us and vs hold span
                // boundaries, so span ind covers [us[ind], us[ind+1]].
                helper.UpdateIds();
                int nu = helper.uids.Count;
                for (int i = 0; i < nu; i++) {
                    int ind = helper.uids[i];
                    double ud = helper.us[ind];
                    double uf = helper.us[ind + 1];
                    int nv = helper.vids.Count;
                    for (int j = 0; j < nv; j++) {
                        int ind2 = helper.vids[j];
                        double vd = helper.vs[ind2];
                        double vf = helper.vs[ind2 + 1];
                        // we take a better approximation of the minimum needed
                        Point ptm;
                        Point ptM;
                        // Boxes the control points that influence the span containing the patch
                        // midpoint. Clamping 0 into each axis interval then gives the box point
                        // nearest the origin.
                        helper.EvalBox3dPaveSurface((ud + uf) / 2, (vd + vf) / 2, out ptm, out ptM, 0);

                        for (int k = 0; k < 3; k++) {
                            pt[k] = Tlimit(ptm[k], ptM[k], 0);
                        }

                        // For non-negative weights the patch lies in the convex hull of those
                        // control points, hence in the box, so this norm is a lower bound on its
                        // distance to the target. The patch is skipped when the bound exceeds
                        // valuedist. valuedist holds the distance from the most recent
                        // proj_orth_car call and becomes double.MaxValue after a call that finds
                        // nothing.
                        if (pt.Norm <= valuedist) {
                            if (proj_orth_car(sf, helper, ud, uf, vd, vf, out double outUtmp, out double outVtmp, out valuedist)) {
                                if (valuedist < outDistance) {
                                    outU = outUtmp;
                                    outV = outVtmp;
                                    outDistance = valuedist;
                                }
                                // A result within DistTol ends the search; end makes the outer
                                // loop stop as well.
                                if (valuedist < DistTol) {
                                    outU = outUtmp;
                                    outV = outVtmp;
                                    outDistance = valuedist;
                                    end = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (end) {
                        break;
                    }
                }
            } finally {
                // Negating CurrentShift reverses the earlier translation. Update then moves u1/v1
                // into u2/v2, so the next call orders its patches from this result.
                helper.Shift(-helper.CurrentShift);
                helper.Update(outU, outV);
            }
        }

        /// <summary>
        /// Axis-aligned box of the (UDegree+1) x (VDegree+1) control points that influence the span
        /// containing (inU, inV), widened by inTolerance on every side. The first row and column
        /// are the span index minus the degree, e.g. a FindInterval result of 5 at degree 2 reads
        /// rows 3 to 5. Unlike GetPoint, these indexes are not wrapped modulo the grid size;
        /// ProjHelper calls this on its unwrapped copy.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static void EvalBox3dPaveSurface(BSplineSurface surface, double inU, double inV, out Point outPtm, out Point outPtM, double inTolerance) {
            int uIdegree = surface.UBs.FindInterval(inU);
            uIdegree -= surface.UBs.Degree;
            int vJdegree = surface.VBs.FindInterval(inV);
            vJdegree -= surface.VBs.Degree;
            int k = (uIdegree * surface.VCptsCount) + vJdegree;

            outPtm = surface.ctrlPointList[uIdegree][vJdegree].GetPoint();
            outPtM = outPtm;

            double xm = outPtm.X, xM = xm;
            double ym = outPtm.Y, yM = ym;
            double zm = outPtm.Z, zM = zm;

            for (int i = 0; i <= surface.UBs.Degree; i++) {
                for (int j = 0; j <= surface.VBs.Degree; j++) {
                    Point pt = surface.ctrlPointList[uIdegree + i][vJdegree + j].GetPoint();

                    if (pt.X < xm) {
                        xm = pt.X;
                    }

                    if (pt.X > xM) {
                        xM = pt.X;
                    }

                    if (pt.Y < ym) {
                        ym = pt.Y;
                    }

                    if (pt.Y > yM) {
                        yM = pt.Y;
                    }

                    if (pt.Z < zm) {
                        zm = pt.Z;
                    }

                    if (pt.Z > zM) {
                        zM = pt.Z;
                    }
                }

                k += surface.VCptsCount;
            }

            outPtm[0] = xm - inTolerance;
            outPtm[1] = ym - inTolerance;
            outPtm[2] = zm - inTolerance;

            outPtM[0] = xM + inTolerance;
            outPtM[1] = yM + inTolerance;
            outPtM[2] = zM + inTolerance;
        }

        /// <summary>
        /// Looks for an orthogonal foot point inside the patch [ud, uf] x [vd, vf]. It samples a 5
        /// x 5 grid of offsets from the target. ptvu records the sign of each offset dotted with
        /// the v tangent, ptvv the sign with the u tangent, with |value| &lt;= 1e-6 counted as 0.
        /// If either array holds one nonzero sign everywhere, the patch is rejected without
        /// iterating. Otherwise Newton starts from the patch centre, then from a 4 x 4 grid of
        /// starting points.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static bool proj_orth_car(BSplineSurface sf, ProjHelper helper, double ud, double uf, double vd, double vf, out double outU, out double outV, out double outDistance) {
            outU = 0;
            outV = 0;
            outDistance = double.MaxValue;

            // PREPARATION
            int ii = 0;
            // Quarter steps place samples at 0, 1/4, ..., 1 of each span; when ud is not below uf
            // only the first one is taken.
            int nu = ud < uf ? 5 : 1;
            int nv = vd < vf ? 5 : 1;
            double deltau = (uf - ud) / 4;
            double deltav = (vf - vd) / 4;
            for (int i = 0; i < nu; i++) {
                double us = ud + i * deltau;
                for (int j = 0; j < nv; j++) {
                    double vs = vd + j * deltav;

                    // With the control points shifted, the helper returns the offset from the
                    // target as pt, and deriv11[1, 0], deriv11[0, 1] are the u and v tangents.
                    helper.GetDerivatives(sf, us, vs, out Vector pt, out Vector[,] deriv11);
                    double tor = pt * deriv11[0, 1];

                    if (tor < -1e-6) {
                        helper.ptvu[ii] = -1;
                    } else if (tor > 1e-6) {
                        helper.ptvu[ii] = 1;
                    } else {
                        helper.ptvu[ii] = 0;
                    }

                    double tor2 = pt * deriv11[1, 0];
                    if (tor2 < -1e-6) {
                        helper.ptvv[ii] = -1;
                    } else if (tor2 > 1e-6) {
                        helper.ptvv[ii] = 1;
                    } else {
                        helper.ptvv[ii] = 0;
                    }

                    ii++;
                }
            }

            // RESOLUTION
            if (meme_signe_proj_orth(helper.ptvu) || meme_signe_proj_orth(helper.ptvv)) {
                return false;
            }
            // Each patch gets fresh solver state. The limits keep every Newton step within this
            // patch, apart from the 0.1 slack that Gauss allows.
            NewtonMethodStruct newtonMethodStruct = new();
            newtonMethodStruct.Init();

            newtonMethodStruct.LimGaussSol[0][0] = ud;
            newtonMethodStruct.LimGaussSol[0][1] = uf;
            newtonMethodStruct.LimGaussSol[1][0] = vd;
            newtonMethodStruct.LimGaussSol[1][1] = vf;

            double dist = double.MaxValue;
            double dist_min = double.MaxValue;

            // premier essai
            bool found = proj_orth_pt_pav(sf, (ud + uf) / 2, (vd + vf) / 2, ref dist, newtonMethodStruct);
            if (found && (dist < dist_min)) {
                outU = newtonMethodStruct.GaussSol[0];
                outV = newtonMethodStruct.GaussSol[1];
                outDistance = dist;
                return true;
            }
            // Second pass: starting points at thirds of each span, i.e. a 4 x 4 set that includes
            // both ends.
            deltau = (uf - ud) / 3;
            deltav = (vf - vd) / 3;

            int l = 0;
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 4; j++) {
                    // Cell (i, j) of the 5 x 5 sample grid has corners at indices 5i+j, +1, +5 and
                    // +6; i = 1, j = 2 checks samples 7, 8, 12 and 13. A start is tried only if
                    // both sign arrays change across that cell, which points to a zero of each dot
                    // product inside. The && ordering means Newton runs only after both tests
                    // pass.
                    if (signe_diff_proj_orth(l + j, helper.ptvu) && signe_diff_proj_orth(l + j, helper.ptvv) &&
                        proj_orth_pt_pav(sf, ud + (i * deltau), vd + (j * deltav), ref dist, newtonMethodStruct) && (dist < dist_min)) {
                        outU = newtonMethodStruct.GaussSol[0];
                        outV = newtonMethodStruct.GaussSol[1];
                        outDistance = dist;
                        return true;
                    }
                }
                l += 5;
            }
            return false;
        }

        /// <summary>
        /// Runs Gauss-Newton from (us, vs) using Eval_ProjOrthPt_1, tolerance 1e-7 and 20
        /// iterations. Only a failed step (code 0) triggers a retry from the same start with the
        /// full Newton system, using Eval_ProjOrthPt_2 and tolerance toll_inter. On code 1 the
        /// surface point's norm is the distance to the target, because the control points are
        /// shifted to put the target at the origin.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static bool proj_orth_pt_pav(BSplineSurface sf, double us, double vs, ref double dist, NewtonMethodStruct newtonMethodStruct) {
            int rep = sf.iter_newton_2d(us, vs, 1e-7, 20, newtonMethodStruct, Eval_ProjOrthPt_1);


            if (rep == 0) {
                rep = sf.iter_newton_2d(us, vs, toll_inter, 20, newtonMethodStruct, Eval_ProjOrthPt_2);
            }

            if (rep == 1) {
                Point pv = sf.GetPoint(newtonMethodStruct.GaussSol[0], newtonMethodStruct.GaussSol[1]);
                dist = pv.Norm;
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when t[0] is nonzero and all 25 entries equal it, meaning the dot product kept
        /// one strict sign at every sample. A zero first entry makes the result false.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static bool meme_signe_proj_orth(int[] t) {
            int i = 1;

            int n = t[0];
            if (n != 0) {
                while ((i < 25) && (t[i] == n)) {
                    i++;
                }
            }


            return i == 25;
        }

        /// <summary>
        /// True when the four entries i1, i1+1, i1+5 and i1+6, the corners of one cell in a
        /// row-major 5 x 5 grid, are not all equal.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static bool signe_diff_proj_orth(int i1, int[] t) {
            int i2 = i1 + 1;
            int i3 = i1 + 5;
            int i4 = i3 + 1;
            int n = t[i1];
            if (n != t[i2] || n != t[i3] || n != t[i4]) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gauss-Newton system for minimising half the squared distance. With offset p = S(u, v)
        /// relative to the target, column 2 holds minus the gradient (Su·p, Sv·p), and the matrix
        /// is the Gram matrix [Su·Su, Su·Sv; Sv·Su, Sv·Sv]. The residual returned is the larger of
        /// |p| projected on the unit u and v tangents, which is zero when p is normal to both.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static double Eval_ProjOrthPt_1(BSplineSurface inBSplineSurface, NewtonMethodStruct newtonMethodStruct) {
            double u = newtonMethodStruct.GaussSol[0];
            double v = newtonMethodStruct.GaussSol[1];

            inBSplineSurface.GetDerivatives(1, u, v, newtonMethodStruct.derivs);
            //On recupere..
            Vector pu = newtonMethodStruct.derivs[0, 0];
            Vector deriveu = newtonMethodStruct.derivs[1, 0];
            Vector derivev = newtonMethodStruct.derivs[0, 1];

            //On remplie..
            newtonMethodStruct.GaussMatrix[0][2] = -(deriveu * pu);
            newtonMethodStruct.GaussMatrix[1][2] = -(derivev * pu);
            newtonMethodStruct.GaussMatrix[0][0] = deriveu * deriveu;
            newtonMethodStruct.GaussMatrix[1][1] = derivev * derivev;
            newtonMethodStruct.GaussMatrix[0][1] = deriveu * derivev;
            newtonMethodStruct.GaussMatrix[1][0] = newtonMethodStruct.GaussMatrix[0][1];

            deriveu.TryMakeUnit();//In Place
            derivev.TryMakeUnit();//In Place 

            double f = Math.Abs(deriveu * pu);
            double g = Math.Abs(derivev * pu);

            if (f > g) {
                return f;
            }

            return g;
        }

        /// <summary>
        /// Fills the same Gauss-Newton system as Eval_ProjOrthPt_1, taking a point and tangents
        /// that have already been evaluated.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static void Coef_Pt_Orth_S1(NewtonMethodStruct newtonMethodStruct, Point pt, Vector tgtu, Vector tgtv) {
            Vector vpt = new(pt.X, pt.Y, pt.Z);

            newtonMethodStruct.GaussMatrix[0][2] = -(tgtu * vpt);
            newtonMethodStruct.GaussMatrix[1][2] = -(tgtv * vpt);
            newtonMethodStruct.GaussMatrix[0][0] = tgtu * tgtu;
            newtonMethodStruct.GaussMatrix[1][1] = tgtv * tgtv;
            newtonMethodStruct.GaussMatrix[0][1] = tgtu * tgtv;
            newtonMethodStruct.GaussMatrix[1][0] = newtonMethodStruct.GaussMatrix[0][1];
        }

        /// <summary>
        /// Full Newton variant. Derivatives up to order 2 are evaluated, and Coef_Pt_Orth_S2 builds
        /// the exact Hessian of half the squared distance. The residual is the larger absolute
        /// gradient component. It is not normalised by tangent length, so its scale depends on the
        /// parametrisation.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static double Eval_ProjOrthPt_2(BSplineSurface inBSplineSurface, NewtonMethodStruct newtonMethodStruct) {
            inBSplineSurface.GetDerivatives(2, newtonMethodStruct.GaussSol[0], newtonMethodStruct.GaussSol[1], out Point pu, newtonMethodStruct.sderivs);

            Vector tgtu = newtonMethodStruct.sderivs[1, 0];
            Vector tgtv = newtonMethodStruct.sderivs[0, 1];
            Vector accu = newtonMethodStruct.sderivs[2, 0];
            Vector accv = newtonMethodStruct.sderivs[0, 2];
            Vector dudv = newtonMethodStruct.sderivs[1, 1];

            Coef_Pt_Orth_S2(newtonMethodStruct, pu, tgtu, tgtv, accu, accv, dudv);

            double f = Math.Abs(newtonMethodStruct.GaussMatrix[0][2]);
            double g = Math.Abs(newtonMethodStruct.GaussMatrix[1][2]);

            if (f > g) {
                return f;
            }

            return g;
        }

        /// <summary>
        /// The Hessian adds the offset dotted with each second derivative to the Gram terms: H_uu =
        /// Su·Su + p·Suu, H_vv = Sv·Sv + p·Svv, H_uv = Su·Sv + p·Suv. Column 2 holds minus the
        /// gradient.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private static void Coef_Pt_Orth_S2(NewtonMethodStruct newtonMethodStruct, Point pt, Vector tgtu, Vector tgtv, Vector accu, Vector accv, Vector dudv) {
            Vector vpt = new(pt.X, pt.Y, pt.Z);

            newtonMethodStruct.GaussMatrix[0][2] = -vpt * tgtu;
            newtonMethodStruct.GaussMatrix[1][2] = -vpt * tgtv;

            newtonMethodStruct.GaussMatrix[0][0] = tgtu * tgtu + vpt * accu;
            newtonMethodStruct.GaussMatrix[1][1] = tgtv * tgtv + vpt * accv;
            newtonMethodStruct.GaussMatrix[0][1] = tgtu * tgtv + vpt * dudv;
            newtonMethodStruct.GaussMatrix[1][0] = newtonMethodStruct.GaussMatrix[0][1];
        }

        /// <summary>
        /// Working storage for one solver run, sized for up to 6 unknowns. GaussMatrix is 6 x 7
        /// with the right-hand side in column nbpar, GaussSol is the current iterate, and
        /// LimGaussSol holds a bound pair per unknown. derivs (2 x 2) and sderivs (4 x 4) receive
        /// surface derivatives of order 1 and 2. Init must run before use, because every array
        /// starts null.
        /// </summary>
        private class NewtonMethodStruct {
            public double[][] GaussMatrix;
            public double[] GaussSol;
            public double[][] LimGaussSol;
            public Vector[,] sderivs;
            public Vector[,] derivs;

            public void Init() {
                this.GaussMatrix = new double[6][];

                for (int j = 0; j < this.GaussMatrix.Length; j++) {
                    this.GaussMatrix[j] = new double[7];
                }

                this.GaussSol = new double[6];

                this.LimGaussSol = new double[6][];

                for (int j = 0; j < this.LimGaussSol.Length; j++) {
                    this.LimGaussSol[j] = new double[2];
                }

                this.sderivs = new Vector[4, 4];
                this.derivs = new Vector[2, 2];
            }
        }

        /// <summary>
        /// Assignment goes through SetCtrlPointList with undo/redo management enabled and raises a
        /// change notification. SetCtrlPointListRaw only replaces the field.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<List<PointRef>> CtrlPointList {
            get => ctrlPointList;
            set => this.SetCtrlPointList(value, true);
        }

        public void SetCtrlPointList(List<List<PointRef>> inValue, bool inManageUndoRedo) => this.SetAddressesList(this.ctrlPointList, inValue, 
            (v) => {
                this.ctrlPointList = v;
                this.OnPropertyChanged("CtrlPointList", PropertyModifications.Name);
            }, "CtrlPointList", inManageUndoRedo);

        public void SetCtrlPointListRaw(List<List<PointRef>> inValue) => this.ctrlPointList = inValue;

        /// <summary>
        /// Serialized form of the grid as id arrays. The setter ignores null. It then allocates the
        /// outer list and one inner list per non-null row, and ResolveAddressesList fills each
        /// [i][j] slot through the callback. Rows are assigned by position, so the lists NewList
        /// returns must already hold that many entries.
        /// </summary>
        [DataMember]
        public int[][] CtrlPointListIds {
            get => this.ctrlPointList?.ToRefListIds();
            set {
                if (value == null) {
                    return;
                }

                this.ctrlPointList = ListExtensions.NewList<List<PointRef>>(value.Length);

                for (int i = 0; i < value.Length; i++) {
                    if(value[i] != null) {
                        this.ctrlPointList[i] = ListExtensions.NewList<PointRef>(value[i].Length);
                    }
                }

                this.ResolveAddressesList(value, this.ctrlPointList, (i, j, r) => { this.ctrlPointList[i][j] = (PointRef)r; }, "CtrlPointList");
            }
        }

        /// <summary>
        /// Replaces one reference with the same notification and undo handling as the whole-grid
        /// setter; SetCtrlPointRaw below skips both.
        /// </summary>
        public void SetCtrlPoint(int inIndix1, int inIndix2, PointRef inCtrlPoint, bool inManageUndoRedo) => this.SetAddress(this.ctrlPointList[inIndix1][inIndix2], 
            inCtrlPoint, (v) => { 
                this.ctrlPointList[inIndix1][inIndix2] = v; 
                this.OnPropertyChanged("CtrlPointList", PropertyModifications.Name); 
            }, "CtrlPointList", inManageUndoRedo);

        public void SetCtrlPointRaw(int inIndix1, int inIndix2, PointRef inCtrlPoint) => this.ctrlPointList[inIndix1][inIndix2] = inCtrlPoint;

        /// <summary>
        /// Both grids start empty, so a new surface is non-rational until weights are assigned.
        /// </summary>
        public BSplineSurface() : base() {
            this.UBs = new BSpline();
            this.VBs = new BSpline();
            this.ctrlPointList = new List<List<PointRef>>();
            this.CtrlWeightList = new List<List<double>>();
        }

        public BSplineSurface(bool inIsReversed) : base(inIsReversed) {
            this.UBs = new BSpline();
            this.VBs = new BSpline();
            this.ctrlPointList = new List<List<PointRef>>();
            this.CtrlWeightList = new List<List<double>>();
        }

        /// <summary>
        /// Keeps the given lists without copying them. The empty weight grid makes the surface
        /// non-rational.
        /// </summary>
        public BSplineSurface(bool inIsReversed, BSpline inUbs, BSpline inVBs, List<List<PointRef>> inCtrlPointList) : base(inIsReversed) {
            this.UBs = inUbs;
            this.VBs = inVBs;
            this.ctrlPointList = inCtrlPointList;
            this.CtrlWeightList = new List<List<double>>();
        }

        /// <summary>
        /// Stores both lists as passed. A non-empty weight list must match the control grid's
        /// shape, because evaluation reads a weight for every control point.
        /// </summary>
        public BSplineSurface(bool inIsReversed, BSpline inUbs, BSpline inVBs, List<List<PointRef>> inCtrlPointList, List<List<double>> inCtrlWeightList) : base(inIsReversed) {
            this.UBs = inUbs;
            this.VBs = inVBs;
            this.ctrlPointList = inCtrlPointList;
            this.CtrlWeightList = inCtrlWeightList;
        }

        /// <summary>
        /// Threshold shared by CanDiv and the LU pivot and row tests.
        /// </summary>
        private const double C_REAL_ACC = 1e-12;
        /// <summary>
        /// A projection counts as on the surface below this distance; DistTol2 is its square, for
        /// comparing squared distances without a square root.
        /// </summary>
        private const double DistTol = 3e-06;
        private const double DistTol2 = DistTol * DistTol;
        private const PropertyModifications CtrlPointListPM = PropertyModifications.Name;

        /// <summary>
        /// Default factory for iso-curve control points.
        /// </summary>
        private static PointRef CreateBasicPointRef(double inX, double inY, double inZ) => new BasicPointRef(inX, inY, inZ);

        /// <summary>
        /// Per-thread scratch for GetPoint, so concurrent evaluations on different threads use
        /// separate buffers and no call allocates. The lazy getter is needed because a ThreadStatic
        /// field's initializer does not run again for each thread.
        /// </summary>
        [ThreadStatic]
        private static GetPointData getPointData = null;

        private static GetPointData GetGetPointData {
            get {
                if (getPointData == null) {
                    getPointData = new GetPointData();
                }
                return getPointData;
            }
        }

        /// <summary>
        /// PointRef whose GetPoint and GetRelativePoint return the stored point plus the owning
        /// helper's CurrentShift. CreateProjHelperPointRef subtracts that shift on creation, so
        /// reading the point back under the same shift gives the coordinates that were passed. Only
        /// the four-argument constructor sets the helper, which GetPoint and the Point getter need.
        /// HasPoint is true only for ProvidedPointType.Unknown.
        /// </summary>
        private sealed class ProjHelperPointRef : PointRef, IEquatable<ProjHelperPointRef> {
            private ProjHelper projHelper;

            private Point point;

            public Point Point {
                get => point + projHelper.CurrentShift;
                set => this.SetPoint(value, true);
            }

            public void SetPoint(Point inValue, bool inManageUndoRedo) => this.SetValue(this.point, inValue, (v) => { this.point = v; this.OnPropertyChanged("Point", PropertyModifications.Name); }, "Point", inManageUndoRedo);

            public void SetPointRaw(Point inValue) => this.point = inValue;

            private static readonly Guid TypeIdentifier = new("329F1A74-A439-4199-B347-2A5D470F8896");

            public ProjHelperPointRef() {
                this.point = Point.P0;
            }

            public ProjHelperPointRef(Point inPoint) {
                this.point = inPoint;
            }

            public ProjHelperPointRef(double inX, double inY, double inZ, ProjHelper inProjHelper) {
                projHelper = inProjHelper;
                this.point = new Point(inX, inY, inZ);
            }

            private ProjHelperPointRef(IReader inReader) : base(inReader) {
                this.point = inReader.ReadReadableStruct<Point>("Point");
            }

            public ProjHelperPointRef(ProjHelperPointRef inProjHelperPointRef) : this(inProjHelperPointRef, null) { }

            public ProjHelperPointRef(ProjHelperPointRef inProjHelperPointRef, CopyingInfos inInfos) : base(inProjHelperPointRef, inInfos) {
                this.point = inProjHelperPointRef.point;
            }

            public override bool Equals(object obj) => this.Equals(obj as ProjHelperPointRef);

            public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

            /// <summary>
            /// Converts the point, notifies, then lets the base convert; the Raw variant does the
            /// same without the notification.
            /// </summary>
            public override bool ApplyUnits(UnitsConfiguration inConfiguration) {
                bool retVal = this.point.ApplyUnits(inConfiguration);
                OnPropertyChanged("Point", PropertyModifications.Name);
                retVal &= base.ApplyUnits(inConfiguration);
                return retVal;
            }

            public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration) {
                bool retVal = this.point.ApplyUnits(inConfiguration);
                retVal &= base.ApplyUnitsRaw(inConfiguration);
                return retVal;
            }

            public override void ShiftRaw(Vector inTranslation) => this.point.Shift(inTranslation);

            public override bool HasPoint(ProvidedPointType inPointType) => inPointType == ProvidedPointType.Unknown;

            public override Point GetPoint() => this.point + projHelper.CurrentShift;

            public override Point GetRelativePoint(ProvidedPointType inPointType) => this.point + this.projHelper.CurrentShift;

            public override bool IsSimilar(object inOther) {
                if (inOther is not ProjHelperPointRef other) {
                    return false;
                }

                if (!this.point.Equals(other.point)) {
                    return false;
                }

                return base.IsSimilar(other);
            }

            [PreserveAttribute]
            private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

            public bool Equals(ProjHelperPointRef other) {
                if (other is null) {
                    return false;
                }

                if (!this.point.Equals(other.point)) {
                    return false;
                }

                return base.Equals(other);
            }

            /// <summary>
            /// Copies the other's point through the Point setter, so undo/redo and notification
            /// apply, and ORs in the base result so a change in either part reports modified.
            /// </summary>
            public override bool Equalise(object inOther) {
                if (inOther is not ProjHelperPointRef other) {
                    return false;
                }
                bool modified = false;

                if (!this.point.Equals(other.point)) {
                    this.Point = other.point;
                    modified = true;
                }

                return modified | base.Equalise(inOther);
            }

            public override Guid GetTypeIdentifier() => TypeIdentifier;

            public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
                => () => new ProjHelperPointRef();

            public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
                => (reader) => new ProjHelperPointRef(reader);

            public override Type[] GetKnownTypes() => new Type[] { typeof(ProjHelperPointRef) };

            public override object Clone() => new ProjHelperPointRef(this);

            public override object Copy(CopyingInfos inInfos) => new ProjHelperPointRef(this, inInfos);

            /// <summary>
            /// Base data first, then the point under the key "Point"; ReadRaw and the reader
            /// constructor read in that same order.
            /// </summary>
            protected override long WriteRaw(IWriter inWriter) {
                long retval = base.WriteRaw(inWriter);

                retval += inWriter.WriteWritableStruct("Point", ref this.point);
                return retval;
            }

            protected override void ReadRaw(IReader inReader) {
                base.ReadRaw(inReader);

                this.point = inReader.ReadReadableStruct<Point>("Point");
            }
        }

        /// <summary>
        /// Convergence tolerance for the second-chance full Newton pass in proj_orth_pt_pav.
        /// </summary>
        private const double toll_inter = 5e-7;

        /// <summary>
        /// Treats doubles as equal when they differ by less than 1e-9, and hashes by truncating x *
        /// 1e8, e.g. 0.123456789 hashes to 12345678. ProjHelper uses it as the key comparer of its
        /// per-curve derivative caches.
        /// </summary>
        private class FastDoubleEqualityComparer : EqualityComparer<double> {
            private readonly double tolerance;
            private readonly double factor;

            public FastDoubleEqualityComparer() {
                this.tolerance = 1e-9;
                this.factor = 1e8;
            }

            public override bool Equals(double x, double y) {
                double t = x < y ? y - x : x - y;
                return t < this.tolerance;
            }

            public override int GetHashCode(double obj) => (int)(obj * this.factor);
        }

        /// <summary>
        /// Per-surface state shared across projections. It holds the four boundary iso-curves built
        /// on demand, the span boundary lists us and vs, their visiting orders uids and vids, and
        /// the last two results, which steer that order. It also holds sign arrays for the 25 patch
        /// samples and two derivative caches. Reusing one helper for many points, as the batch
        /// GetParameters does, lets later points reuse cached derivatives and start at the previous
        /// result's patch.
        /// </summary>
        private sealed class ProjHelper {
            private readonly BSplineSurface surface;
            /// <summary>
            /// The same object as surface unless a direction is periodic. In that case it is a copy
            /// with the periodic directions unwrapped, read only when boxing control points.
            /// </summary>
            private readonly BSplineSurface unwrapSurface;

            /// <summary>
            /// Keyed by curve object identity, then by parameter through the 1e-9 comparer.
            /// </summary>
            private readonly Dictionary<BSplineCurve, Dictionary<double, Vector>> derivativesDegreeIByCurve;
            /// <summary>
            /// Keyed by (u, v) with tolerant equality. Entries store position minus CurrentShift,
            /// so they stay valid across different target points.
            /// </summary>
            private readonly Dictionary<UV, Vector[,]> derivativesByUV;

            public Vector CurrentShift { get; set; }

            private double ud;
            private BSplineCurve isoCurveUd;

            private double uf;
            private BSplineCurve isoCurveUf;

            private double vd;
            private BSplineCurve isoCurveVd;

            private double vf;
            private BSplineCurve isoCurveVf;
            /// <summary>
            /// u1/v1 are the latest result and u2/v2 the one before; UpdateIds compares them to
            /// choose which side to search first.
            /// </summary>
            public double u1;
            public double v1;
            public double u2;
            public double v2;

            public readonly List<double> us;
            public readonly List<double> vs;
            public readonly List<int> uids;
            public readonly List<int> vids;

            /// <summary>
            /// Signs of the offset dotted with the v and u tangents at the 25 samples of the
            /// current patch; each patch overwrites them.
            /// </summary>
            public readonly int[] ptvu;
            public readonly int[] ptvv;

            public ProjHelper(BSplineSurface inSurface) {
                this.surface = inSurface;
                this.unwrapSurface = inSurface;
                if (this.surface.UBs.IsPeriodic || this.surface.VBs.IsPeriodic) {
                    this.unwrapSurface = new BSplineSurface(this.surface);
                    if (this.surface.UBs.IsPeriodic) {
                        this.unwrapSurface.UnwrapU();
                    }
                    if (this.surface.VBs.IsPeriodic) {
                        this.unwrapSurface.UnwrapV();
                    }
                }

                this.derivativesDegreeIByCurve = new Dictionary<BSplineCurve, Dictionary<double, Vector>>(new ReferenceEqualityComparer<BSplineCurve>());
                this.derivativesByUV = new Dictionary<UV, Vector[,]>();

                this.ud = 0; this.isoCurveUd = null;
                this.uf = 0; this.isoCurveUf = null;
                this.vd = 0; this.isoCurveVd = null;
                this.vf = 0; this.isoCurveVf = null;
                this.u1 = 0;
                this.v1 = 0;
                this.u2 = 0;
                this.v2 = 0;

                // The out arguments write straight into the fields, which then serve as the
                // iso-curve parameters and the first and last span boundaries.
                surface.GetFirstLastParamSurface(out this.ud, out this.uf, out this.vd, out this.vf);
                double uend = this.ud, vend = this.vd;

                this.us = new List<double>(surface.UBs.NumberOfFunctions + 1);
                this.vs = new List<double>(surface.VBs.NumberOfFunctions + 1);

                this.us.Add(this.ud);
                // Collects span boundaries from ud up to uf by calling GetNextEndArc repeatedly,
                // stopping once within 1e-10 of uf. If the calls step 0, 0.5, 1 over a [0, 1]
                // range, us is [0, 0.5, 1] and uids becomes [0, 1].
                while (true) {
                    if (Math.Abs(uend - this.uf) < 1e-10) {
                        break;
                    }
                    uend = surface.UBs.GetNextEndArc(uend, this.uf);

                    this.us.Add(uend);
                }

                this.vs.Add(this.vd);
                while (true) {
                    if (Math.Abs(vend - this.vf) < 1e-10) {
                        break;
                    }
                    vend = surface.VBs.GetNextEndArc(vend, this.vf);
                    this.vs.Add(vend);
                }

                // uids and vids start as 0 to count-2, one index per span, and UpdateIds later
                // reorders them.
                int n = this.us.Count;
                this.uids = new List<int>(n);
                for (int i = 0; i < n - 1; i++) {
                    this.uids.Add(i);
                }

                n = this.vs.Count;
                this.vids = new List<int>(n);
                for (int i = 0; i < n - 1; i++) {
                    this.vids.Add(i);
                }

                this.ptvu = new int[25];
                this.ptvv = new int[25];
            }

            /// <summary>
            /// First derivatives at (u, v), cached. On a miss the value is computed on the shifted
            /// surface, returned as is, and stored with CurrentShift subtracted. On a hit the
            /// current shift is added back. Either way the point returned is relative to the
            /// present target, even though the cache outlives it. Only entry [0, 0] is adjusted,
            /// since tangents do not change under translation.
            /// </summary>
            public void GetDerivatives(BSplineSurface sf, double inU, double inV, out Vector outPoint, out Vector[,] outDerivatives) {
                UV uv = new(inU, inV);
                if (this.derivativesByUV.TryGetValue(uv, out outDerivatives)) {
                    // cache HIT
                    outPoint = outDerivatives[0, 0] + this.CurrentShift;
                    return;
                }
                outDerivatives = new Vector[2, 2];
                sf.GetDerivatives(1, inU, inV, outDerivatives);
                outPoint = outDerivatives[0, 0];
                outDerivatives[0, 0] -= this.CurrentShift;
                this.derivativesByUV.Add(uv, outDerivatives);
            }

            /// <summary>
            /// Caches curve.GetDerivative(Curve.Degree.Zero, p) per curve object and parameter; the
            /// per-curve dictionary is created on first use with the 1e-9 comparer.
            /// </summary>
            public Vector GetDerivative(BSplineCurve inBSplineCurve, double inParameter) {
                if (this.derivativesDegreeIByCurve.TryGetValue(inBSplineCurve, out Dictionary<double, Vector> inDic)) {
                    if (inDic.TryGetValue(inParameter, out Vector outDeriv)) {
                        // cache HIT
                        return outDeriv;
                    }
                }

                Curve curve = inBSplineCurve;
                Vector derivative = curve.GetDerivative(Curve.Degree.Zero, inParameter);
                if (inDic != null) {
                    inDic.Add(inParameter, derivative);
                } else {
                    inDic = new Dictionary<double, Vector>(new FastDoubleEqualityComparer());
                    inDic.Add(inParameter, derivative);
                    this.derivativesDegreeIByCurve.Add(inBSplineCurve, inDic);
                }
                return derivative;
            }

            /// <summary>
            /// Stores the coordinates minus CurrentShift, so GetPoint on the result returns the
            /// passed coordinates while the shift is unchanged.
            /// </summary>
            private PointRef CreateProjHelperPointRef(double inX, double inY, double inZ) => new ProjHelperPointRef(inX - this.CurrentShift.X, inY - this.CurrentShift.Y, inZ - this.CurrentShift.Z, this);

            /// <summary>
            /// Built on first request and kept for the helper's lifetime; this is the iso-curve at
            /// fixed u = ud, running along v. The other three getters follow the same pattern.
            /// </summary>
            public BSplineCurve GetIsoCurveUd(out double outUd) {
                outUd = this.ud;
                if (this.isoCurveUd == null) {
                    this.isoCurveUd = this.surface.Isocurve(false, this.ud);
                }
                return this.isoCurveUd;
            }

            public BSplineCurve GetIsoCurveUf(out double outUf) {
                outUf = this.uf;
                if (this.isoCurveUf == null) {
                    this.isoCurveUf = this.surface.Isocurve(false, this.uf);
                }
                return this.isoCurveUf;
            }

            public BSplineCurve GetIsoCurveVd(out double outVd) {
                outVd = this.vd;
                if (this.isoCurveVd == null) {
                    this.isoCurveVd = this.surface.Isocurve(true, this.vd);
                }
                return this.isoCurveVd;
            }

            public BSplineCurve GetIsoCurveVf(out double outVf) {
                outVf = this.vf;
                if (this.isoCurveVf == null) {
                    this.isoCurveVf = this.surface.Isocurve(true, this.vf);
                }
                return this.isoCurveVf;
            }

            /// <summary>
            /// Moves every control point of the surface, not of the unwrapped copy, by
            /// inTranslation through ShiftRaw.
            /// </summary>
            public void Shift(Vector inTranslation) {
                BSplineSurface sf = this.surface;
                int l = sf.ctrlPointList.Count;
                for (int i = 0; i < l; i++) {
                    List<PointRef> polyi = sf.ctrlPointList[i];
                    int n = polyi.Count;
                    for (int j = 0; j < n; j++) {
                        polyi[j].ShiftRaw(inTranslation);
                    }
                }
            }

            /// <summary>
            /// Moves the latest result into u2/v2 and stores the new one; UpdateIds reads the pair.
            /// </summary>
            public void Update(double inU, double inV) {
                this.u2 = this.u1;
                this.v2 = this.v1;
                this.u1 = inU;
                this.v1 = inV;
            }

            /// <summary>
            /// Reorders the span lists so the search starts at the span holding the previous result
            /// (u1, v1) and then alternates outward. It steps first toward the side the result last
            /// moved to, upward when u2 &lt; u1. Once one side runs out, the rest come from the
            /// other side. Example, 5 spans, result in span 2, moving up: uids becomes [2, 3, 1, 4,
            /// 0].
            /// </summary>
            public void UpdateIds() {
                int i = this.us.FindInterval(this.u1);
                int j = this.vs.FindInterval(this.v1);

                if (i < 0) {
                    i = 0;
                } else if (i > this.us.Count - 1) {
                    i = this.us.Count - 1;
                }

                if (j < 0) {
                    j = 0;
                } else if (j > this.vs.Count - 1) {
                    j = this.vs.Count - 1;
                }

                // A result on the last boundary belongs to the last span, which starts one index
                // earlier.
                if (i == us.Count - 1) {
                    i--;
                }
                if (j == vs.Count - 1) {
                    j--;
                }

                this.uids.Clear();
                this.uids.Add(i);

                bool v = this.u2 < this.u1;
                int kk = 1;
                int jj = 1;

                while (this.uids.Count < this.us.Count - 1) {
                    if (v && (i + kk < this.us.Count - 1)) {
                        this.uids.Add(i + kk);
                        kk++;
                        v = !v;
                    } else if (!v && (i - jj > -1)) {
                        this.uids.Add(i - jj);
                        jj++;
                        v = !v;
                    } else if (i + kk < this.us.Count - 1) {
                        this.uids.Add(i + kk);
                        kk++;
                        v = false;
                    } else if (i - jj > -1) {
                        this.uids.Add(i - jj);
                        jj++;
                        v = true;
                    }
                }

                this.vids.Clear();
                this.vids.Add(j);

                v = this.v2 < this.v1;
                kk = 1;
                jj = 1;
                while (this.vids.Count < this.vs.Count - 1) {
                    if (v && (j + kk < this.vs.Count - 1)) {
                        this.vids.Add(j + kk);
                        kk++;
                        v = !v;
                    } else if (!v && (j - jj > -1)) {
                        this.vids.Add(j - jj);
                        jj++;
                        v = !v;
                    } else if (j + kk < this.vs.Count - 1) {
                        this.vids.Add(j + kk);
                        kk++;
                        v = false;
                    } else if (j - jj > -1) {
                        this.vids.Add(j - jj);
                        jj++;
                        v = true;
                    }
                }
            }

            /// <summary>
            /// Boxes come from the unwrapped copy, because the static routine reads rows past a
            /// periodic end without wrapping.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void EvalBox3dPaveSurface(double inU, double inV, out Point outPtm, out Point outPtM, double inTolerance)
                => BSplineSurface.EvalBox3dPaveSurface(this.unwrapSurface, inU, inV, out outPtm, out outPtM, inTolerance);

            /// <summary>
            /// Cache key with tolerant equality: Equals applies EqualsWithTolFast to both
            /// coordinates, and the hash truncates each coordinate times 1000, grouping keys at a
            /// resolution of 1e-3.
            /// </summary>
            private class UV : IEquatable<UV> {
                public readonly double U;
                public readonly double V;

                private const int seed = 1009;
                private const int factor = 9176;
                private const double resolution = 1000;//10^3

                public UV(double inU, double inV) {
                    this.U = inU;
                    this.V = inV;
                }

                public override bool Equals(object obj) => obj is UV u && this.Equals(u);

                public override int GetHashCode() {
                    int hashCode = seed;
                    hashCode = hashCode * factor + (int)(this.U * resolution);
                    hashCode = hashCode * factor + (int)(this.V * resolution);
                    return hashCode;
                }

                public bool Equals(UV other) => this.U.EqualsWithTolFast(other.U) && this.V.EqualsWithTolFast(other.V);
            }
        }

        /// <summary>
        /// Per-thread basis-value buffers of 31 entries each, enough for degree 30 in either
        /// direction, since GetPoint reads entries 0 to Degree.
        /// </summary>
        private sealed class GetPointData {
            public double[] bus;
            public double[] bvs;

            public GetPointData() {
                int nu = 31;
                this.bus = new double[nu];
                this.bvs = new double[nu];
            }
        }

        /// <summary>
        /// Per-thread scratch for GetDerivatives. bus and bvs hold basis-function derivatives by
        /// order (rows 0 to 3) and function (31 columns). cwx, cwy, cwz and cww accumulate weighted
        /// coordinate and weight sums for each derivative pair (k, l). The four rows cap inDegree
        /// at 3.
        /// </summary>
        private sealed class DerivsNZData {
            public double[,] bus;
            public double[,] bvs;
            public double[][] cwx, cwy, cwz, cww;

            public DerivsNZData() {
                int nu = 31;
                this.bus = new double[4, nu];
                this.bvs = new double[4, nu];

                this.cwx = new double[nu][];
                for (int i = 0; i < this.cwx.Length; i++) {
                    this.cwx[i] = new double[nu];
                }

                this.cwy = new double[nu][];
                for (int i = 0; i < this.cwy.Length; i++) {
                    this.cwy[i] = new double[nu];
                }

                this.cwz = new double[nu][];
                for (int i = 0; i < this.cwz.Length; i++) {
                    this.cwz[i] = new double[nu];
                }

                this.cww = new double[nu][];
                for (int i = 0; i < this.cww.Length; i++) {
                    this.cww[i] = new double[nu];
                }
            }
        }

        /// <summary>
        /// Created lazily per thread, like getPointData.
        /// </summary>
        [ThreadStatic]
        private static DerivsNZData dataDerivsNZData = null;


        private static DerivsNZData DataDerivsNZData {
            get {
                if (dataDerivsNZData == null) {
                    dataDerivsNZData = new DerivsNZData();
                }
                return dataDerivsNZData;
            }
        }

        /// <summary>
        /// Same as the overload below, additionally returning entry [0, 0] as a Point.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private void GetDerivatives(int inDegree, double inU, double inV, out Point outPoint, Vector[,] outDerivatives) {
            this.GetDerivatives(inDegree, inU, inV, outDerivatives);
            Vector v = outDerivatives[0, 0];
            outPoint = new Point(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Fills outDerivatives[k, l] with the derivative of order k in u and l in v for every k, l
        /// &lt;= inDegree, where [0, 0] is the point itself. GetDerivsNZ returns the index of the
        /// first nonzero basis function. Control indices wrap modulo the function count, so
        /// periodic bases reach the first rows. outDerivatives must be at least (inDegree+1)
        /// square.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        private void GetDerivatives(int inDegree, double inU, double inV, Vector[,] outDerivatives) {
            DerivsNZData data = DataDerivsNZData;
            int uIdegree = this.UBs.GetDerivsNZ(inDegree, inU, ref data.bus); // u
            int nu = this.UBs.NumberOfFunctions;
            int vJdegree = this.VBs.GetDerivsNZ(inDegree, inV, ref data.bvs); // v
            int nv = this.VBs.NumberOfFunctions;

            // Rational case. The first stage collects derivatives of the homogeneous sums,
            // coordinates times weight and the weight alone, into cwx to cww[k][l].
            if (this.IsRational) {
                for (int k = 0; k <= inDegree; k++) {
                    double[] cwxk = data.cwx[k];
                    double[] cwyk = data.cwy[k];
                    double[] cwzk = data.cwz[k];
                    double[] cwwk = data.cww[k];

                    for (int l = 0; l <= inDegree; l++) {
                        double sxkl = 0;
                        double sykl = 0;
                        double szkl = 0;
                        double swkl = 0;

                        for (int j = 0; j <= this.VBs.Degree; j++) {
                            int jj = (vJdegree + j) % nv;
                            double vsbj = data.bvs[l, j];
                            for (int i = 0; i <= this.UBs.Degree; i++) {
                                int ii = (uIdegree + i) % nu;
                                Point v = this.ctrlPointList[ii][jj].Pt;
                                double wv = this.CtrlWeightList[ii][jj];
                                double poidusbi = (wv * data.bus[k, i]) * vsbj;

                                sxkl += v.X * poidusbi;
                                sykl += v.Y * poidusbi;
                                szkl += v.Z * poidusbi;
                                swkl += poidusbi;
                            }
                        }

                        cwxk[l] = sxkl;
                        cwyk[l] = sykl;
                        cwzk[l] = szkl;
                        cwwk[l] = swkl;
                    }
                }
                double swab_00 = data.cww[0][0];

                // A zero total weight has no rational point, so evaluation throws instead of
                // dividing.
                if (Math.Abs(swab_00) < double.Epsilon) {
                    throw new Exception("Total weight is null.");
                }

                outDerivatives[0, 0] = new Vector(data.cwx[0][0] / swab_00, data.cwy[0][0] / swab_00, data.cwz[0][0] / swab_00);
                // Applies the quotient rule for rational surfaces, in increasing k and then l, so
                // every lower-order derivative it uses is already final. S_kl = (A_kl - sum_i
                // C(l,i) w_0i S_k,l-i - sum_j C(k,j) w_j0 S_k-j,l - sum_j sum_i C(k,j) C(l,i) w_ji
                // S_k-j,l-i) / w_00, where A is the homogeneous coordinate sum and C is the
                // binomial coefficient.
                for (int k = 0; k <= inDegree; k++) {
                    double[] cwxk = data.cwx[k];
                    double[] cwyk = data.cwy[k];
                    double[] cwzk = data.cwz[k];
                    for (int l = 0; l <= inDegree; l++) {
                        Vector grafkl = new(cwxk[l], cwyk[l], cwzk[l]);

                        // calcul Ck1l - sum(i=1,l,bi,0.Ck1l-i)
                        for (int i = 1; i <= l; i++) {
                            grafkl -= (BinomialCoefficients.Get(l, i) * data.cww[0][i]) * outDerivatives[k, l - i];
                        }
                        // calcul Ck1l - sum(i=1,k1,bk1i,0.Ck1-i,l)
                        for (int j = 1; j <= k; j++) {
                            double[] cwj = data.cww[j];
                            grafkl -= (BinomialCoefficients.Get(k, j) * cwj[0]) * outDerivatives[k - j, l];
                            Vector diffkl = Vector.V0;
                            // calcul Ck1-i,l - sum(i=1,l,bi,0.Ck1-i,l-i)
                            for (int i = 1; i <= l; i++) {
                                diffkl += (BinomialCoefficients.Get(l, i) * cwj[i]) * outDerivatives[k - j, l - i];
                            }

                            grafkl -= BinomialCoefficients.Get(k, j) * diffkl;

                        }

                        outDerivatives[k, l] = grafkl / swab_00;
                    }
                }
            } else {
                // Polynomial case: each derivative is the control points weighted by products of u
                // and v basis derivatives.
                for (int k = 0; k <= inDegree; k++) {
                    for (int l = 0; l <= inDegree; l++) {
                        double sxkl = 0;
                        double sykl = 0;
                        double szkl = 0;
                        for (int j = 0; j <= this.VBs.Degree; j++) {
                            int jj = (vJdegree + j) % nv;
                            double vsvj = data.bvs[l, j];
                            for (int i = 0; i <= this.UBs.Degree; i++) {
                                int ii = (uIdegree + i) % nu;
                                Point poipg = this.ctrlPointList[ii][jj].Pt;
                                double poidusvi = (data.bus[k, i] * vsvj);

                                sxkl += poipg.X * poidusvi;
                                sykl += poipg.Y * poidusvi;
                                szkl += poipg.Z * poidusvi;
                            }
                        }

                        outDerivatives[k, l] = new Vector(sxkl, sykl, szkl);
                    }
                }
            }
        }


        /// <summary>
        /// Iso-curve whose control points are BasicPointRef instances.
        /// </summary>
        public BSplineCurve Isocurve(bool horiz, double parameter) => this.Isocurve(horiz, parameter, CreateBasicPointRef);

        /// <summary>
        /// Builds the curve obtained by fixing one parameter. With horiz true, the curve keeps a
        /// copy of the U basis and parameter is evaluated on the V basis, so it runs along u at
        /// fixed v; horiz false swaps the roles. Each curve control point blends Degree+1 grid
        /// entries, starting at index id and wrapping modulo the function count. A rational surface
        /// gives a rational curve: point = sum(w N P) / sum(w N), weight = sum(w N).
        /// </summary>
        public BSplineCurve Isocurve(bool horiz, double parameter, Func<double /*inX*/, double /*inY*/, double /*inZ*/, PointRef> inFunc) {
            double[] veck = new double[31];
            BSplineCurve Resu = new();
            int deguu = this.UBs.Degree;
            List<double> kntu = this.UBs.Knots;
            int nptsu = this.UCptsCount;

            int deggv = this.VBs.Degree;
            List<double> kntv = this.VBs.Knots;
            int nptsv = this.VCptsCount;

            if (horiz) {
                BSpline usetmp = new(this.UBs) {
                    Degree = deguu,
                    Knots = kntu
                };
                Resu.Bs = usetmp;
                Resu.SetRangeRaw(usetmp.GetRange());
            } else {
                BSpline vsetmp = new(this.VBs) {
                    Degree = deggv,
                    Knots = kntv
                };
                Resu.Bs = vsetmp;
                Resu.SetRangeRaw(vsetmp.GetRange());
            }

            int id = horiz ? this.VBs.GetValuesNZ(parameter, ref veck) : this.UBs.GetValuesNZ(parameter, ref veck);

            int nusef;
            if (horiz) {
                nusef = this.VBs.NumberOfFunctions;

                if (this.IsRational) {
                    List<double> pwt = new();
                    List<PointRef> poidpg = new();
                    for (int k = 0; k < nptsu; k++) {
                        double sx = 0, sy = 0, sz = 0, sw = 0;

                        for (int i = 0; i <= this.VBs.Degree; i++) {
                            PointRef poipg = this.ctrlPointList[k][(i + id) % nusef];

                            double p = this.CtrlWeightList[k][(i + id) % nusef];
                            p *= veck[i];
                            sx += poipg.X * p;
                            sy += poipg.Y * p;
                            sz += poipg.Z * p;
                            sw += p;
                        }

                        // inFunc turns the blended coordinates into a PointRef, so callers choose
                        // the point type of the curve.
                        poidpg.Add(inFunc(sx / sw, sy / sw, sz / sw));
                        pwt.Add(sw);
                    }

                    Resu.SetCtrlPointListRaw(poidpg);
                    Resu.CtrlWeightList = pwt;
                } else {
                    List<PointRef> poidpg = new();
                    for (int k = 0; k < nptsu; k++) {
                        double sx = 0, sy = 0, sz = 0;
                        for (int i = 0; i <= this.VBs.Degree; i++) {
                            PointRef poipg = this.ctrlPointList[k][(i + id) % nusef];

                            double p = veck[i];
                            sx += poipg.X * p;
                            sy += poipg.Y * p;
                            sz += poipg.Z * p;
                        }

                        poidpg.Add(inFunc(sx, sy, sz));
                    }

                    Resu.SetCtrlPointListRaw(poidpg);
                }
            } else {
                nusef = this.UBs.NumberOfFunctions;

                if (this.IsRational) {
                    List<double> pwt = new();
                    List<PointRef> poidpg = new();
                    for (int k = 0; k < nptsv; k++) {
                        double sx = 0, sy = 0, sz = 0, sw = 0;
                        for (int i = 0; i <= this.UBs.Degree; i++) {
                            PointRef poipg = this.ctrlPointList[(i + id) % nusef][k];

                            double p = this.CtrlWeightList[(i + id) % nusef][k];
                            p *= veck[i];
                            sx += poipg.X * p;
                            sy += poipg.Y * p;
                            sz += poipg.Z * p;
                            sw += p;
                        }
                        poidpg.Add(inFunc(sx / sw, sy / sw, sz / sw));
                        pwt.Add(sw);
                    }

                    Resu.SetCtrlPointListRaw(poidpg);
                    Resu.CtrlWeightList = pwt;
                } else {
                    List<PointRef> poidpg = new();
                    for (int k = 0; k < nptsv; k++) {
                        double sx = 0, sy = 0, sz = 0;
                        for (int i = 0; i <= this.UBs.Degree; i++) {
                            PointRef poipg = this.ctrlPointList[(i + id) % nusef][k];

                            double p = veck[i];
                            sx += poipg.X * p;
                            sy += poipg.Y * p;
                            sz += poipg.Z * p;
                        }
                        poidpg.Add(inFunc(sx, sy, sz));
                    }

                    Resu.SetCtrlPointListRaw(poidpg);
                }
            }
            return Resu;
        }

        /// <summary>
        /// Counts come from the bases, not from the list sizes.
        /// </summary>
        public int UCptsCount => UBs.NumberOfFunctions;

        public int VCptsCount => VBs.NumberOfFunctions;

        public Point GetCPt(int inUIndex, int inVIndex)
            => this.ctrlPointList[inUIndex][inVIndex].GetPoint();

        public void SetCPt(int inUIndex, int inVIndex, Point inCPt)
            => this.ctrlPointList[inUIndex][inVIndex] = new BasicPointRef(inCPt);

        public double GetCWt(int inUIndex, int inVIndex) => this.CtrlWeightList[inUIndex][inVIndex];

        public void SetCWt(int inUIndex, int inVIndex, double inCWt) => this.CtrlWeightList[inUIndex][inVIndex] = inCWt;

        /// <summary>
        /// Any weight row makes the surface rational, and a weight is then read for every control
        /// point.
        /// </summary>
        public bool IsRational => this.CtrlWeightList.Count > 0;

        /// <summary>
        /// True when the U basis reports it can wrap and, in every column, the first Degree rows
        /// coincide with the last Degree rows, with weights equal within tolerance when rational.
        /// This is the condition WrapU relies on. Example: degree 3 with 10 rows compares rows 0,
        /// 1, 2 with rows 7, 8, 9.
        /// </summary>
        public bool IsUWrappable {
            get {
                if (!this.UBs.IsWrappable) {
                    return false;
                }

                int shift = this.UBs.Degree;
                int uCount = this.UCptsCount;
                int vCount = this.VCptsCount;
                for (int j = 0; j < vCount; j++)
                {
                    for (int i = 0; i < shift; i++) {
                        if (!this.GetCPt(i, j).CoincidesWith(this.GetCPt(uCount - shift + i, j))) {
                            return false;
                        }
                    }
                }

                if (this.CtrlWeightList.Count > 0) {
                    for (int j = 0; j < vCount; j++)
                    {
                        for (int i = 0; i < shift; i++) {
                            if (!this.GetCWt(i, j).EqualsWithTol(this.GetCWt(uCount - shift + i, j))) {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Same test along V, comparing the first and last Degree entries of every row.
        /// </summary>
        public bool IsVWrappable {
            get {
                if (!this.VBs.IsWrappable) {
                    return false;
                }

                int shift = this.VBs.Degree;
                int vCount = this.VCptsCount;
                int uCount = this.UCptsCount;
                for (int j = 0; j < uCount; j++) {
                    for (int i = 0; i < shift; i++) {
                        if (!this.GetCPt(j, i).CoincidesWith(this.GetCPt(j, vCount - shift + i))) {
                            return false;
                        }
                    }
                }

                if (this.CtrlWeightList.Count > 0) {
                    for (int j = 0; j < uCount; j++) {
                        for (int i = 0; i < shift; i++) {
                            if (!this.GetCWt(j, i).EqualsWithTol(this.GetCWt(j, vCount - shift + i))) {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Supplies the DataContract known types named by the class's KnownType attribute, taken
        /// from the application's object factory.
        /// </summary>
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

        public override bool GetInformations(StringBuilder inStringBuilder) {
            inStringBuilder.Append(Resources.BSplineSurface_Title);
            inStringBuilder.Append(Environment.NewLine);
            return true;
        }

        /// <summary>
        /// Looser than Equals: control points are compared with Editable.AreSimilar rather than by
        /// reference, while bases are compared with Equals and weights within tolerance.
        /// </summary>
        public override bool IsSimilar(object inOther) {
            if (inOther is not BSplineSurface other) {
                return false;
            }

            if (!this.UBs.Equals(other.UBs)) {
                return false;
            }

            if (!this.VBs.Equals(other.VBs)) {
                return false;
            }

            if (!Editable.AreSimilar(this.ctrlPointList, other.ctrlPointList)) {
                return false;
            }

            if (!this.CtrlWeightList.ListListEqualsWithTol(other.CtrlWeightList)) {
                return false;
            }

            return base.IsSimilar(other);
        }

        public override bool Equals(object obj) => this.Equals(obj as BSplineSurface);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Requires the same PointRef objects at each grid position (ListListReferenceEquals),
        /// equal bases and weights equal within tolerance.
        /// </summary>
        public bool Equals(BSplineSurface other) {
            if (other is null) {
                return false;
            }

            if (!this.UBs.Equals(other.UBs)) {
                return false;
            }

            if (!this.VBs.Equals(other.VBs)) {
                return false;
            }

            if (!this.ctrlPointList.ListListReferenceEquals(other.ctrlPointList)) {
                return false;
            }

            if (!this.CtrlWeightList.ListListEqualsWithTol(other.CtrlWeightList)) {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Makes this surface match other and reports whether anything changed. Bases are copied
        /// and the control grid goes through the undo-aware CtrlPointList setter. The weight grid
        /// is copied one level deep: the outer list is new, but its row lists are other's.
        /// </summary>
        public override bool Equalise(object inOther) {
            if (inOther is not BSplineSurface other) {
                return false;
            }

            bool modified = false;

            if (!this.UBs.Equals(other.UBs)) {
                this.UBs = new BSpline(other.UBs);
                modified = true;
            }

            if (!this.VBs.Equals(other.VBs)) {
                this.VBs = new BSpline(other.VBs);
                modified = true;
            }

            if (!this.ctrlPointList.ListListReferenceEquals(other.ctrlPointList)) {
                this.CtrlPointList = other.ctrlPointList;
                modified = true;
            }

            if (!this.CtrlWeightList.ListListEqualsWithTol(other.CtrlWeightList)) {
                this.CtrlWeightList = new List<List<double>>(other.CtrlWeightList);
                modified = true;
            }

            return modified | base.Equalise(inOther);
        }

        private static readonly Guid TypeIdentifier = new("27910E21-CB23-4F2D-8001-4B6F3B1C5357");

        public override Guid GetTypeIdentifier() => TypeIdentifier;

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
            => () => new BSplineSurface();

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
            => (reader) => new BSplineSurface(reader);

        public override Type[] GetKnownTypes() => new Type[] { typeof(BSplineSurface) };

        public override object Clone() => new BSplineSurface(this);

        public override object Copy(CopyingInfos inInfos) => new BSplineSurface(this, inInfos);

        /// <summary>
        /// Writes the bases, the control grid as addresses and the weights after the base data.
        /// ReadRaw and the reader constructor must read the same keys in the same order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter) {
            long retval = base.WriteRaw(inWriter);

            retval += inWriter.WriteWritable("UBs", this.UBs);
            retval += inWriter.WriteWritable("VBs", this.VBs);
            retval += inWriter.WriteAddressesList("CtrlPointList", this.CtrlPointList);
            retval += inWriter.WriteDoublesList("CtrlWeightList", this.CtrlWeightList);
            return retval;
        }

        protected override void ReadRaw(IReader inReader) {
            base.ReadRaw(inReader);

            this.UBs = inReader.ReadReadable<BSpline>("UBs");
            this.VBs = inReader.ReadReadable<BSpline>("VBs");
            // The grid is rebuilt through two callbacks: the first installs the list, and the
            // second stores each reference as it is resolved.
            inReader.ReadAddressesList<PointRef>("CtrlPointList", this, (l) => { this.ctrlPointList = l; }, (i, j, r) => { this.ctrlPointList[i][j] = r; });
            this.CtrlWeightList = inReader.ReadDoublesList("CtrlWeightList");
        }

        private BSplineSurface(IReader inReader) : base(inReader) {
            this.UBs = inReader.ReadReadable<BSpline>("UBs");
            this.VBs = inReader.ReadReadable<BSpline>("VBs");
            inReader.ReadAddressesList<PointRef>("CtrlPointList", this, (l) => { this.ctrlPointList = l; }, (i, j, r) => { this.ctrlPointList[i][j] = r; });
            this.CtrlWeightList = inReader.ReadDoublesList("CtrlWeightList");
        }

        public BSplineSurface(BSplineSurface inBSplineSurface) : this(inBSplineSurface, null) { }

        /// <summary>
        /// Bases are copied with the BSpline copy constructor. Without CopyingInfos the grid gets a
        /// new outer list that shares the row lists and PointRef objects; with it, inInfos.Copy
        /// produces the grid. The weights get a new outer list that shares the rows.
        /// </summary>
        public BSplineSurface(BSplineSurface inBSplineSurface, CopyingInfos inInfos) : base(inBSplineSurface, inInfos) {
            this.UBs = new BSpline(inBSplineSurface.UBs);
            this.VBs = new BSpline(inBSplineSurface.VBs);
            this.SetCtrlPointListRaw(inInfos != null ? inInfos.Copy(inBSplineSurface.ctrlPointList) : new(inBSplineSurface.ctrlPointList));
            this.CtrlWeightList = new(inBSplineSurface.CtrlWeightList);
        }

        /// <summary>
        /// Only the two bases and the base class are converted here.
        /// </summary>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration) {
            bool result = this.UBs.ApplyUnits(inConfiguration);
            result &= this.VBs.ApplyUnits(inConfiguration);

            result &= base.ApplyUnits(inConfiguration);
            return result;
        }

        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration) {
            bool result = this.UBs.ApplyUnitsRaw(inConfiguration);
            result &= this.VBs.ApplyUnitsRaw(inConfiguration);

            result &= base.ApplyUnitsRaw(inConfiguration);
            return result;
        }

        /// <summary>
        /// Drops the control grid through the undo-aware setter before the base class unreferences
        /// itself.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo) {
            this.SetCtrlPointList(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }


        /// <summary>
        /// Uses a 1e-7 tolerance and flips the plane for reversed surfaces.
        /// </summary>
        public override bool TryGetPlane(out Plane outPlane) {
            bool retVal = this.TryGetPlane(1E-7, out outPlane);

            if (this.IsReversed) {
                outPlane.Reverse();
            }

            return retVal;
        }


        /// <summary>
        /// Tests whether every control point lies within inLinearTolerance of one plane; for
        /// non-negative weights the surface lies in their convex hull, so it is then planar too.
        /// The first point p, the first later point at least the tolerance from p, and the first
        /// point at least the tolerance from their axis define the plane. Every later point must be
        /// within tolerance of it. Earlier points lie near p or the axis, both on the plane. With
        /// no third such point the result is false.
        /// </summary>
        public bool TryGetPlane(double inLinearTolerance, out Plane outPlane) {
            outPlane = Plane.Oxy;

            if (this.ctrlPointList.Count == 0) {
                return false;
            }

            Plane plane = Plane.Oxy;
            Axis axe = Axis.OZ;

            bool isAxeDefined = false;
            bool isPlaneDefined = false;

            double tolerance = inLinearTolerance;
            // Squared distances are compared against the squared tolerance, avoiding roots: 1e-7
            // becomes 1e-14.
            double sqrTolerance = tolerance * tolerance;

            Point p = this.ctrlPointList[0][0].Pt;

            for (int i = 0; i < this.ctrlPointList.Count; i++) {
                List<PointRef> l = this.ctrlPointList[i];

                for (int j = 0; j < l.Count; j++) {
                    Point p1 = l[j].Pt;

                    if (isPlaneDefined) {
                        if (plane.GetDistance(p1) > tolerance) {
                            return false;
                        }
                    } else {
                        if (isAxeDefined) {
                            if (axe.GetSqrDistance(p1) >= sqrTolerance) {
                                UnitVector unitVector = new(axe.Po, p1);
                                plane = new Plane(axe.Po, axe.Vx, unitVector);
                                isPlaneDefined = true;
                            }
                        } else if (p1.GetSqrDistance(p) >= sqrTolerance) {
                            axe = new Axis(p, p1);
                            isAxeDefined = true;
                        }
                    }
                }
            }

            if (!isPlaneDefined) {
                return false;
            }

            outPlane = plane;
            return true;
        }

        /// <summary>
        /// Same scan as TryGetPlane with a fixed 1e-7 tolerance. The result carries an empty 2D
        /// range and is flipped for reversed surfaces.
        /// </summary>
        public override bool TryGetBoundedPlane(out BoundedPlane outPlane) {
            outPlane = BoundedPlane.Oxy;

            if (this.ctrlPointList.Count == 0) {
                return false;
            }

            Plane plane = Plane.Oxy;
            Axis axe = Axis.OZ;

            bool isAxeDefined = false;
            bool isPlaneDefined = false;

            double tolerance = 1E-7;
            double sqrTolerance = tolerance * tolerance;

            Point p = this.ctrlPointList[0][0].Pt;

            for (int i = 0; i < this.ctrlPointList.Count; i++) {
                List<PointRef> l = this.ctrlPointList[i];

                for (int j = 0; j < l.Count; j++) {
                    Point p1 = l[j].Pt;

                    if (isPlaneDefined) {
                        if (plane.GetDistance(p1) > tolerance) {
                            return false;
                        }
                    } else {
                        if (isAxeDefined) {
                            if (axe.GetSqrDistance(p1) >= sqrTolerance) {
                                UnitVector unitVector = new(axe.Po, p1);
                                plane = new Plane(axe.Po, axe.Vx, unitVector);
                                isPlaneDefined = true;
                            }
                        } else if (p1.GetSqrDistance(p) >= sqrTolerance) {
                            axe = new Axis(p, p1);
                            isAxeDefined = true;
                        }
                    }
                }
            }

            if (!isPlaneDefined) {
                return false;
            }

            outPlane = new BoundedPlane(plane, Range2D.Empty);
            if (this.IsReversed) {
                outPlane.Reverse();
            }
            return true;
        }

        /// <summary>
        /// On success the plane from TryGetPlane is reversed before its frame is used, and the
        /// surface's IsReversed flag is passed on to PlanarSurface.
        /// </summary>
        public bool IsPlanar(double inTolerance, out PlanarSurface outPlanarSurface) {
            outPlanarSurface = null;

            if (!this.TryGetPlane(inTolerance, out Plane outPlane)) {
                return false;
            }

            outPlane.Reverse();
            outPlanarSurface = new PlanarSurface(this.IsReversed, new BasicFrameRef(outPlane.Frame));
            return true;
        }


        /// <summary>
        /// Only a surface periodic in exactly one direction qualifies. Iso-curves are sampled at
        /// n+1 evenly spaced parameters per family: one family must all be lines within
        /// inTolerance, the other all circles with coinciding axis directions and equal radii. The
        /// first circle's frame and radius define the result, which gets the opposite of this
        /// surface's IsReversed flag. A near-zero radius is rejected.
        /// </summary>
        public bool IsCylindrical(double inTolerance, out CylindricalSurface outCylindricalSurface) {
            outCylindricalSurface = null;
            bool ui = this.UBs.IsPeriodic;
            bool vi = this.VBs.IsPeriodic;

            if (ui & vi) {
                return false;
            }

            Range1D uRange = this.UBs.GetRange();
            Range1D vRange = this.VBs.GetRange();

            // nu is the length of the first row and nv the number of rows. The pitches divide each
            // range by these, and the loops run j <= n, so both range ends are sampled.
            int nu = this.ctrlPointList[0].Count;
            int nv = this.ctrlPointList.Count;

            double uPitch = uRange.Span / nu;
            double vPitch = vRange.Span / nv;

            FrameRef frameRef = null;
            double r = 0;

            if (ui) {
                for (int j = 0; j <= nv; j++) {
                    double vFor = vRange.Min + (vPitch * j);
                    BSplineCurve isoCurveV = this.Isocurve(false, vFor);
                    if (!isoCurveV.IsLinear(inTolerance, out LineCurve lineCurve)) {
                        return false;
                    }
                }

                CircleCurve firstCircle = null;
                for (int j = 0; j <= nu; j++) {
                    double uFor = uRange.Min + (uPitch * j);
                    BSplineCurve isoCurveU = this.Isocurve(true, uFor);

                    if (!isoCurveU.IsCircular(inTolerance, out CircleCurve iCircularCurve)) {
                        return false;
                    }

                    if (firstCircle == null) {
                        firstCircle = iCircularCurve;
                    } else {
                        if (!firstCircle.Frame.Fr.Az.CoincidesWith(iCircularCurve.Frame.Fr.Az, false)) {
                            return false;
                        }
                        if (!firstCircle.Radius.EqualsWithTol(iCircularCurve.Radius)) {
                            return false;
                        }
                    }
                }

                frameRef = firstCircle.Frame;
                r = firstCircle.Radius;
            } else if (vi) {
                for (int j = 0; j <= nu; j++) {
                    double uFor = uRange.Min + (uPitch * j);
                    BSplineCurve isoCurveU = this.Isocurve(true, uFor);
                    if (!isoCurveU.IsLinear(inTolerance, out LineCurve lineCurve)) {
                        return false;
                    }
                }

                CircleCurve firstCircle = null;
                for (int j = 0; j <= nv; j++) {
                    double vFor = vRange.Min + (vPitch * j);
                    BSplineCurve isoCurveV = this.Isocurve(false, vFor);
                    // Circles in this branch are tested with 100 times inTolerance.
                    if (!isoCurveV.IsCircular(inTolerance * 100, out CircleCurve iCircularCurve)) {
                        return false;
                    }
                    if (firstCircle == null) {
                        firstCircle = iCircularCurve;
                    } else {
                        if (!firstCircle.Frame.Fr.Az.CoincidesWith(iCircularCurve.Frame.Fr.Az, false)) {
                            return false;
                        }
                        if (!firstCircle.Radius.EqualsWithTol(iCircularCurve.Radius)) {
                            return false;
                        }
                    }
                }

                frameRef = firstCircle.Frame;
                r = firstCircle.Radius;
            } else {
                return false;
            }

            if (frameRef == null) {
                return false;
            }

            if (r.EqualsWithTolFast(0D)) {
                return false;
            }

            outCylindricalSurface = new CylindricalSurface(!this.IsReversed, frameRef, r);
            return true;
        }

        /// <summary>
        /// Both iso-curve families must be circles. In each family, the rep flag stays true while
        /// no later circle's axis direction coincides with the first circle's; the repp flag stays
        /// true while every radius equals the first. A torus is accepted when one family has
        /// varying radii and no coinciding axis, and the other has equal radii and a coinciding
        /// axis. The frame and r come from the first circle of the varying family, rPrime from the
        /// other family's first circle.
        /// </summary>
        public bool IsToroidal(double inTolerance, out ToroidalSurface outToroidalSurface) {
            outToroidalSurface = null;

            Range1D uRange = this.UBs.GetRange();
            Range1D vRange = this.VBs.GetRange();

            int nu = this.ctrlPointList[0].Count;
            int nv = this.ctrlPointList.Count;

            double uPitch = uRange.Span / nu;
            double vPitch = vRange.Span / nv;

            FrameRef frameRef = null;
            double r = 0;
            double rPrime = 0;
            bool repu1 = true;
            bool repv1 = true;
            bool reppu1 = true;
            bool reppv1 = true;

            CircleCurve circleV1 = null;
            CircleCurve circleV2 = null;

            for (int j = 0; j <= nu; j++) {
                double uFor = uRange.Min + (uPitch * j);
                BSplineCurve isoCurveU = this.Isocurve(true, uFor);

                if (!isoCurveU.IsCircular(inTolerance, out CircleCurve circle1)) {
                    return false;
                }

                if (circleV1 == null) {
                    circleV1 = circle1;
                } else {
                    if (repu1 && (circleV1.Frame.Fr.Az.CoincidesWith(circle1.Frame.Fr.Az, false))) {
                        repu1 = false;
                    }
                    if (reppu1 && !circleV1.Radius.EqualsWithTol(circle1.Radius)) {
                        reppu1 = false;
                    }
                }
            }

            for (int j = 0; j <= nv; j++) {
                double vFor = vRange.Min + (vPitch * j);
                BSplineCurve isoCurveV = this.Isocurve(false, vFor);

                if (!isoCurveV.IsCircular(inTolerance * 100, out CircleCurve circle1)) {
                    return false;
                }

                if (circleV2 == null) {
                    circleV2 = circle1;
                } else {
                    if (repv1 && (circleV2.Frame.Fr.Az.CoincidesWith(circle1.Frame.Fr.Az, false))) {
                        repv1 = false;
                    }
                    if (reppv1 && !circleV2.Radius.EqualsWithTol(circle1.Radius)) {
                        reppv1 = false;
                    }
                }
            }

            if (!reppu1 && repu1 && reppv1 && !repv1) {
                frameRef = circleV1.Frame;
                r = circleV1.Radius;
                rPrime = circleV2.Radius;
            } else if (reppu1 && !repu1 && !reppv1 && repv1) {
                frameRef = circleV2.Frame;
                r = circleV2.Radius;
                rPrime = circleV1.Radius;
            } else {
                return false;
            }

            if (frameRef == null) {
                return false;
            }

            if (r.EqualsWithTolFast(0D)) {
                return false;
            }

            if (rPrime.EqualsWithTolFast(0D)) {
                return false;
            }

            outToroidalSurface = new ToroidalSurface(!this.IsReversed, frameRef, r, rPrime);
            return true;
        }

        /// <summary>
        /// Yields the base class's items, then every control point reference row by row, skipping a
        /// null grid and null rows. A PointRef held in two cells, as after UnwrapU, is yielded once
        /// per cell.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems() {
            IEnumerator<IEditable> editableEnumerator = base.GetReferencedItems().GetEnumerator();

            while (editableEnumerator.MoveNext()) {
                yield return editableEnumerator.Current;
            }

            if (this.ctrlPointList != null) {
                for (int i = 0; i < this.ctrlPointList.Count; i++) {
                    List<PointRef> l = this.ctrlPointList[i];

                    if (l != null) {
                        for (int j = 0; j < l.Count; j++) {
                            yield return l[j];
                        }
                    }
                }
            }
        }

        public override ISurfaceTriangulator GetSurfaceTriangulator()
            => new BSplineSurfaceTriangulator(this);

        public override Topology GetTopology() => Topology.BSpline;

        /// <summary>
        /// No offset construction exists for this surface type; the result is always false with a
        /// null surface.
        /// </summary>
        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface) {
            outSurface = null;
            return false;
        }

        /// <summary>
        /// Sums the Degree+1 by Degree+1 products of nonzero basis values, starting at the index
        /// GetValuesNZ returns and wrapping modulo the function count for periodic bases. Rational
        /// surfaces divide the weighted sum by the total weight and throw when it is zero. Example,
        /// degree 1 in both directions, non-rational, u values [0.25, 0.75] and v values [1, 0]:
        /// the point is 0.25 P[i][j] + 0.75 P[i+1][j].
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        public override Point GetPoint(double inU, double inV) {
            GetPointData data = GetGetPointData;
            int uIdegree = this.UBs.GetValuesNZ(inU, ref data.bus);
            int nUCp = this.UBs.NumberOfFunctions;
            int vJdegree = this.VBs.GetValuesNZ(inV, ref data.bvs);
            int nVCp = this.VBs.NumberOfFunctions;
            double outx = 0;
            double outy = 0;
            double outz = 0;
            double sw = 0;

            if (this.IsRational) {
                for (int j = 0; j <= this.VBs.Degree; j++) {
                    int jj = (vJdegree + j) % nVCp;
                    // A negative index after % is skipped, since the C# remainder keeps the sign
                    // of the dividend.
                    if (jj >= 0) {
                        double vsbi = data.bvs[j];
                        for (int i = 0; i <= this.UBs.Degree; i++) {
                            int ii = (uIdegree + i) % nUCp;

                            if (ii >= 0) {
                                Point v = this.ctrlPointList[ii][jj].Pt;
                                double wv = this.CtrlWeightList[ii][jj];
                                double poidusv = wv * data.bus[i] * vsbi;

                                outx += v.X * poidusv;
                                outy += v.Y * poidusv;
                                outz += v.Z * poidusv;
                                sw += poidusv;
                            }
                        }
                    }
                }

                if (Math.Abs(sw) < double.Epsilon) {
                    throw new Exception("Total weight is null.");
                }

                outx /= sw;
                outy /= sw;
                outz /= sw;

            } else {
                for (int j = 0; j <= this.VBs.Degree; j++) {
                    int jj = (vJdegree + j) % nVCp;
                    if (jj >= 0) {
                        double vsbi = data.bvs[j];
                        for (int i = 0; i <= this.UBs.Degree; i++) {
                            int ii = (uIdegree + i) % nUCp;
                            if (ii >= 0) {
                                Point v = this.ctrlPointList[ii][jj].Pt;
                                double poidus = data.bus[i] * vsbi;

                                outx += v.X * poidus;
                                outy += v.Y * poidus;
                                outz += v.Z * poidus;
                            }
                        }
                    }
                }
            }
            return new Point(outx, outy, outz);
        }


        /// <summary>
        /// Combines the u and v first derivatives with the ^ operator and negates the result for
        /// reversed surfaces; the vector is not normalised here.
        /// </summary>
        public override Vector GetNormal(double inU, double inV) {
            Vector[,] vects = new Vector[2, 2];
            this.GetDerivatives(1, inU, inV, out _, vects);
            Vector normal = vects[1, 0] ^ vects[0, 1];

            if (this.IsReversed) {
                normal *= -1;
            }

            return normal;
        }

        /// <summary>
        /// Approximates the box by sampling GetPoint on a grid per direction of at least 10 steps,
        /// or control count + 1 when that is larger. Samples sit at Min + i * Span / n for i &lt;
        /// n, so the Max edge itself is not sampled. Example: span 1 with 10 steps samples 0, 0.1,
        /// ..., 0.9. A zero span collapses that direction to one sample, and when both are zero the
        /// single point is returned.
        /// </summary>
        public override Range3D ComputeBox() {
            Range3D Rg = Range3D.Empty;

            Range1D uRange = this.UBs.GetRange();
            Range1D vRange = this.VBs.GetRange();

            int nu, nv;
            nu = this.UCptsCount + 1;
            nv = this.VCptsCount + 1;

            if (nu < 10) {
                nu = 10;
            }

            if (nv < 10) {
                nv = 10;
            }

            double du, dv;
            du = uRange.Span / nu;
            dv = vRange.Span / nv;

            if (du == 0) {
                nu = 1;
            }

            if (dv == 0) {
                nv = 1;
            }

            if ((nu == 1) && (nv == 1)) {
                Point tmp_pt = this.GetPoint(uRange.Min, vRange.Min);
                return new Range3D(tmp_pt.X, tmp_pt.X, tmp_pt.Y, tmp_pt.Y, tmp_pt.Z, tmp_pt.Z);
            }

            for (int j = 0; j < nv; j++) {
                double v = vRange.Min + (dv * j);
                for (int i = 0; i < nu; i++) {
                    double u = uRange.Min + (du * i);
                    Point pt = this.GetPoint(u, v);
                    Rg.Extend(pt);
                }
            }

            return Rg;
        }

        /// <summary>
        /// Same sampling as ComputeBox, except that points are converted into inFrame before
        /// extending the box and zero spans get no special case.
        /// </summary>
        public override Range3D ComputeOrientedBox(Frame inFrame) {
            Range3D Rg = Range3D.Empty;

            Range1D uRange = this.UBs.GetRange();
            Range1D vRange = this.VBs.GetRange();

            int nu = this.UCptsCount + 1;
            int nv = this.VCptsCount + 1;

            if (nu < 10) {
                nu = 10;
            }

            if (nv < 10) {
                nv = 10;
            }

            double du = uRange.Span / nu;
            double dv = vRange.Span / nv;

            for (int j = 0; j < nv; j++) {
                double v = vRange.Min + (dv * j);
                for (int i = 0; i < nu; i++) {
                    double u = uRange.Min + (du * i);
                    Point pt = this.GetPoint(u, v);
                    Rg.Extend(inFrame.ToRelative(pt));
                }
            }

            return Rg;
        }

        /// <summary>
        /// Single-point inversion with a fresh helper, so no cache or previous-result ordering
        /// carries over between calls.
        /// </summary>
        public override bool GetParameters(Point inPoint, out double outU, out double outV) {
            ProjHelper helper = new(this);
            return this.proj_pt_surf(helper, inPoint, out outU, out outV, out _);
        }

        /// <summary>
        /// All points share one helper, so iso-curves and derivatives are reused and each search
        /// starts from the patch of the previous point's result. The per-point success flag is
        /// discarded; each entry holds the best candidate found.
        /// </summary>
        public override void GetParameters(IList<Point> inPointList, out double[] outU, out double[] outV) {
            outU = new double[inPointList.Count];
            outV = new double[inPointList.Count];
            ProjHelper helper = new(this);
            for (int i = 0; i < inPointList.Count; i++) {
                this.proj_pt_surf(helper, inPointList[i], out outU[i], out outV[i], out _);
            }
        }

        /// <summary>
        /// Ranges come straight from the bases, and the flags mirror each basis's IsPeriodic.
        /// </summary>
        public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange) {
            outURange = this.UBs.GetRange();
            outVRange = this.VBs.GetRange();
            if (this.UBs.IsPeriodic && this.VBs.IsPeriodic) {
                return Periodicities.UPeriodic | Periodicities.VPeriodic;
            }

            if (this.UBs.IsPeriodic && !this.VBs.IsPeriodic) {
                return Periodicities.UPeriodic;
            }

            if (!this.UBs.IsPeriodic && this.VBs.IsPeriodic) {
                return Periodicities.VPeriodic;
            }

            return Periodicities.None;
        }

        public override Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV) {
            // The derivative table is sized for the larger of the two orders. GetDerivatives fills
            // every entry k, l ≤ degree, mixed orders included.
            int degree = Math.Max((int)inUDegree, (int)inVDegree);
            // Example: inUDegree 1 and inVDegree 2 give degree 2, a 3 x 3 table, and the value at
            // [1, 2]. DerivsNZData has four derivative rows, so order 3 is the highest supported.
            Vector[,] derivatives = new Vector[degree + 1, degree + 1];
            this.GetDerivatives(degree, inU, inV, out _, derivatives);
            return derivatives[(int)inUDegree, (int)inVDegree];
        }
    }
}
