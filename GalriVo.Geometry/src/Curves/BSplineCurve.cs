using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using JetBrains.Annotations;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Properties;
using Unity.IL2CPP.CompilerServices;

namespace GalriVo.Geometry.Curves {
  /// <summary>
  /// BSpline curve described either deterministically by its parameterization or by a list of points.
  /// </summary>
  [DebuggerDisplay("BSplineCurve")]
  [KnownType("GetKnownType")]
  [DataContract]
  public class BSplineCurve : Curve, IEquatable<BSplineCurve> {
    /// <summary>
    /// Identifier of the type of the object for the serialization
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("946242F7-A95B-4952-8641-C930AD6ABA12");

    /// <summary>
    /// BSpline structure of the curve.
    /// </summary>
    [DataMember]
    public BSpline Bs;

    /// <summary>
    /// Collection of control points, containing the aspect of the curve.
    /// </summary>
    private List<PointRef> ctrlPointList;

    /// <summary>
    /// Identifies if the point list of the property manager needs to be updated.
    /// </summary>
    private const PropertyModifications CtrlPointListPM = PropertyModifications.Shape;

    /// <summary>
    /// Collection containing the weights of the control points.  Points with a weight of 1 will act like standard BSpline.
    /// </summary>
    [DataMember]
    public List<double> CtrlWeightList;


    /// <summary>
    /// Determines whether the current curve is colinear within the specified linear tolerance.
    /// </summary>
    /// <param name="inTolerance">The in tolerance.</param>
    /// <param name="outLine">If the curve is colinear, contains a corresponding LineCurve.</param>
    /// <returns><c>true</c> if [is line with tolerance] [the specified in tolerance]; otherwise, <c>false</c>.</returns>
    public bool IsLinear(double inTolerance, [CanBeNull] out LineCurve outLine) {
      // Finds an approximate chord by two farthest-point sweeps: first the control point farthest
      // from the first one, then the point farthest from that. All tests work on squared
      // distances, so the tolerance is squared once here.
      outLine = null;
      double sqrTol = inTolerance * inTolerance;
      Point p0 = ctrlPointList[0].Pt;
      Point p1 = p0;
      double maxDist = 0d;
      for (int i = 1; i < ctrlPointList.Count; i++) {
        Point pi = ctrlPointList[i].Pt;
        double dist = p0.GetSqrDistance(pi);
        if (dist > maxDist) {
          maxDist = dist;
          p1 = pi;
        }
      }
      maxDist = 0d;
      for (int i = 0; i < ctrlPointList.Count; i++) {
        Point pi = ctrlPointList[i].Pt;
        double dist = p1.GetSqrDistance(pi);
        if (dist > maxDist) {
          maxDist = dist;
          p0 = pi;
        }
      }
      // A curve whose control points all lie within the tolerance of one another is treated as a
      // point rather than a line, so no LineCurve is produced.
      if (maxDist < sqrTol) {
        return false;
      }
      // Guards the axis construction against two coincident end points even when the caller passes
      // a tolerance of zero.
      if (maxDist < 1e-18) {
        return false;
      }
      BasicLineCurve line = new BasicLineCurve(p0, p1);
      Axis axis = line.Axis;
      // Only control points are tested. Because the curve stays inside the hull of its control
      // points, all of them lying on the axis means the curve lies on it too.
      for (int i = 0; i < ctrlPointList.Count; i++) {
        if (axis.GetSqrDistance(ctrlPointList[i].Pt) > sqrTol) {
          return false;
        }
      }
      outLine = line;
      return true;
    }

    /// <summary>
    /// Determines whether the current curve is circular within the specified linear tolerance.
    /// </summary>
    /// <param name="inLinearTolerance">The linear tolerance.</param>
    /// <param name="outCircle">If the curve is circular, contains the computed circle.</param>
    /// <returns><c>true</c> if the curve is circular within the specified linear tolerance; otherwise, <c>false</c>.</returns>
    public bool IsCircular(double inLinearTolerance, [CanBeNull] out CircleCurve outCircle) {
      // Seven sample points are the target for the circle fit. The work is done on a copy of the
      // spline, so trimming its knots to [Ts, Te] leaves this curve unchanged.
      const int n = 7;
      List<Point> points = new List<Point>(n);
      BSpline bs = new BSpline(Bs);
      bs.Knots.RemoveOutOfRange(Ts, Te);
      bs.Knots.InsertSortedIfNew(Ts);
      bs.Knots.InsertSortedIfNew(Te);
      bs.RemoveMultiples();
      int nk = bs.Knots.Count;
      // After multiples are removed, a single remaining knot means Ts equals Te, which leaves no
      // span to sample.
      if (nk == 1) {
        outCircle = null;
        return false;
      }
      // When there are enough distinct knots, the knots themselves are sampled. For rational
      // curves a midpoint of each span is added, because weights can bend a span in a way the
      // knots alone do not show.
      if (nk >= n) {
        for (int i = 0; i < nk; i++) {
          points.Add(GetPoint(bs.Knots[i]));
          if (IsRational && i < (nk - 1)) {
            points.Add(GetPoint(0.5 * (bs.Knots[i] + bs.Knots[i + 1])));
          }
        }
      }
      else {
        // Otherwise, interior samples are spread evenly over the spans to reach roughly n points.
        // Example: nk = 3 gives nPoints = 4 and nSpans = 2, so nIter = 2 interior points per span,
        // and 3 knots plus 4 interior points make 7 in total.
        int nPoints = n - nk;
        int nSpans = nk - 1;
        int nIter = (nPoints + nSpans - 1) / nSpans;
        for (int i = 0; i < (nk - 1); i++) {
          points.Add(GetPoint(bs.Knots[i]));
          for (int j = 0; j < nIter; j++) {
            // Weighted blend of the span ends. For j = 0..nIter-1 this gives the parameters at
            // fractions (j+1)/(nIter+1) of the span, so the span ends are never repeated.
            double t = ((nIter - j) * bs.Knots[i] + (j + 1) * bs.Knots[i + 1]) / (nIter + 1);
            points.Add(GetPoint(t));
          }
          // The last knot is added once, after the final span, so that shared span ends are not
          // duplicated.
          if (i == (nk - 2)) {
            points.Add(GetPoint(bs.Knots[i + 1]));
          }
        }
      }
      return CircleUtilities.TryCreateByPoints(points, false, inLinearTolerance, out outCircle);
    }


    /// <summary>
    /// Reverses the curve orientation, keeping the curve unchanged.
    /// </summary>
    public void Reverse() {
      // The knot reversal below only works on the expanded, non-periodic form. The curve is
      // therefore unwrapped first and wrapped again at the end.
      bool isPeriodic = Bs.IsPeriodic;
      if (isPeriodic) {
        MakeNonPeriodic();
      }
      // The knot intervals are mirrored while the first knot is kept as the origin. Example: knots
      // 0,0,1,3,3 have intervals 0,1,2,0, and reversing them gives 0,0,2,3,3.
      List<double> knots = new List<double>(Bs.Knots.Count);
      double t = Bs.Knots[0];
      for (int i = Bs.Knots.Count - 1; i >= 0; i--) {
        knots.Add(t);
        if (i == 0) {
          break;
        }
        double deltaT = Bs.Knots[i] - Bs.Knots[i - 1];
        t = t + deltaT;
      }
      for (int i = 0; i < Bs.Knots.Count; i++) {
        Bs.Knots[i] = knots[i];
      }
      // Control points and weights are reversed together so that each weight stays paired with its
      // point.
      ctrlPointList.Reverse();
      if (CtrlWeightList.Count > 0) {
        CtrlWeightList.Reverse();
      }
      if (isPeriodic) {
        MakePeriodic();
      }
    }

    /// <summary>
    /// Reverses the curve orientation, keeping the curve unchanged.
    /// </summary>
    public void ReverseRaw() {
      // This is the same algorithm as Reverse, but it goes through the Raw conversions, so no
      // undo/redo actions are recorded.
      bool isPeriodic = Bs.IsPeriodic;
      if (isPeriodic) {
        MakeNonPeriodicRaw();
      }
      List<double> knots = new List<double>(Bs.Knots.Count);
      double t = Bs.Knots[0];
      for (int i = Bs.Knots.Count - 1; i >= 0; i--) {
        knots.Add(t);
        if (i == 0) {
          break;
        }
        double deltaT = Bs.Knots[i] - Bs.Knots[i - 1];
        t = t + deltaT;
      }
      for (int i = 0; i < Bs.Knots.Count; i++) {
        Bs.Knots[i] = knots[i];
      }
      ctrlPointList.Reverse();
      if (CtrlWeightList.Count > 0) {
        CtrlWeightList.Reverse();
      }
      if (isPeriodic) {
        MakePeriodicRaw();
      }
    }


    /// <summary>
    /// Converts a non-periodic BSpline to a periodic BSpline, adding points if necessary.
    /// </summary>
    public void MakePeriodic() {
      if (Bs.IsPeriodic) {
        return;
      }
      // If the last Degree control points already repeat the first ones, wrapping only drops the
      // duplicates. Otherwise the curve is clamped first so that its ends are pinned to the end
      // control points before the periodic structure is imposed.
      if (IsWrappable) {
        Wrap();
      }
      else {
        Clamp();
        // -- Remove knots --
        Bs.Knots.RemoveRange(0, Bs.Degree);
        // After clamping, the Degree leading knots and the final knot are redundant in the
        // periodic representation.
        Bs.Knots.RemoveLast();
        // -- Set periodic --
        Bs.IsPeriodic = true;
        // -- Correct points, remove last point --
        this.RemoveAtByReference(ctrlPointList, ctrlPointList.Count - 1, null, "CtrlPointList", CtrlPointListPM, true);
        // The weight list is kept the same length as the point list whenever the curve is
        // rational.
        if (IsRational) {
          CtrlWeightList.RemoveLast();
        }
      }
    }

    /// <summary>
    /// Converts a non-periodic BSpline to a periodic BSpline, adding points if necessary.
    /// </summary>
    public void MakePeriodicRaw() {
      if (Bs.IsPeriodic) {
        return;
      }
      // This is the same as MakePeriodic, but the point removal is not recorded for undo/redo.
      if (IsWrappable) {
        WrapRaw();
      }
      else {
        ClampRaw();
        // -- Remove knots --
        Bs.Knots.RemoveRange(0, Bs.Degree);
        Bs.Knots.RemoveLast();
        // -- Set periodic --
        Bs.IsPeriodic = true;
        // -- Correct points, remove last point --
        this.RemoveAtByReference(ctrlPointList, ctrlPointList.Count - 1, null, "CtrlPointList", CtrlPointListPM, false);
        if (IsRational) {
          CtrlWeightList.RemoveLast();
        }
      }
    }

    /// <summary>
    /// Converts a periodic B-spline to a non-periodic B-spline.
    /// </summary>
    public void MakeNonPeriodic() {
      if (Bs.IsPeriodic) {
        Unwrap();
      }
    }

    /// <summary>
    /// Converts a periodic B-spline to a non-periodic B-spline.
    /// </summary>
    public void MakeNonPeriodicRaw() {
      if (Bs.IsPeriodic) {
        UnwrapRaw();
      }
    }

    /// <summary>
    /// Wraps the periodic B-spline in parameter space.
    /// </summary>
    public void Wrap() {
      if (Bs.IsPeriodic) {
        return;
      }
      // Bs.Wrap changes only the knots. The Degree trailing control points, which duplicate the
      // first ones, are then dropped so that the point count matches the number of basis
      // functions.
      Bs.Wrap();
      // -- Correct point list --
      this.RemoveRangeByReference(ctrlPointList, ctrlPointList.Count - Bs.Degree, Bs.Degree, null, "CtrlPointList", CtrlPointListPM, true);
      if (IsRational) {
        CtrlWeightList.RemoveRange(CtrlWeightList.Count - Bs.Degree, Bs.Degree);
      }
    }

    /// <summary>
    /// Wraps the periodic B-spline in parameter space.
    /// </summary>
    public void WrapRaw() {
      if (Bs.IsPeriodic) {
        return;
      }
      Bs.Wrap();
      // -- Correct point list --
      this.RemoveRangeByReference(ctrlPointList, ctrlPointList.Count - Bs.Degree, Bs.Degree, null, "CtrlPointList", CtrlPointListPM, false);
      if (IsRational) {
        CtrlWeightList.RemoveRange(CtrlWeightList.Count - Bs.Degree, Bs.Degree);
      }
    }

    /// <summary>
    /// Converts a closed BSpline into a non-periodic BSpline.
    /// </summary>
    public void Unwrap() {
      if (!Bs.IsPeriodic) {
        return;
      }
      // Unwrapping appends copies of the first Degree points. These are the references themselves,
      // so the same point objects appear at both ends.
      Bs.Unwrap();
      // -- Add control points --
      ctrlPointList.Capacity = ctrlPointList.Count + Bs.Degree;
      for (int i = 0; i < Bs.Degree; i++) {
        // Index i stays below the original count because each insert appends at the end.
        this.InsertByReference(ctrlPointList, ctrlPointList.Count, ctrlPointList[i], null, "CtrlPointList", CtrlPointListPM, true);
      }
      // -- Add control weights --
      if (IsRational) {
        CtrlWeightList.Capacity = CtrlWeightList.Count + Bs.Degree;
        for (int i = 0; i < Bs.Degree; i++) {
          CtrlWeightList.Add(CtrlWeightList[i]);
        }
      }
      // -- Fit to accuracy --
      CleanEnds();
    }


    /// <summary>
    /// Converts a closed BSpline into a non-periodic BSpline.
    /// </summary>
    public void UnwrapRaw() {
      if (!Bs.IsPeriodic) {
        return;
      }
      Bs.Unwrap();
      // -- Add control points --
      ctrlPointList.Capacity = ctrlPointList.Count + Bs.Degree;
      for (int i = 0; i < Bs.Degree; i++) {
        this.InsertByReference(ctrlPointList, ctrlPointList.Count, ctrlPointList[i], null, "CtrlPointList", CtrlPointListPM, false);
      }
      // -- Add control weights --
      if (IsRational) {
        CtrlWeightList.Capacity = CtrlWeightList.Count + Bs.Degree;
        for (int i = 0; i < Bs.Degree; i++) {
          CtrlWeightList.Add(CtrlWeightList[i]);
        }
      }
      // -- Fit to accuracy --
      CleanEndsRaw();
    }

    /// <summary>
    /// Converts a closed BSpline into a non-periodic BSpline, with overlay if necessary.
    /// </summary>
    public void Unwrap2() {
      // Doubles the periodic data over two full periods before unwrapping, so the parameter range
      // can run past one period.
      if (!Bs.IsPeriodic) {
        return;
      }
      // -- Redefine and overlay knots --
      int n = ctrlPointList.Count;
      // Capacity is only a hint here. The knot and point loops below are what define the result.
      Bs.Knots.Capacity = Bs.Knots.Count + n;
      double dt = Bs.Knots.GetLast() - Bs.Knots.GetFirst();
      for (int i = 1; i <= n; i++) {
        // Each new knot is an earlier knot shifted by one period, dt. Example: knots 0,1,2,4 have
        // dt = 4, so 5,6,8,... are appended.
        Bs.Knots.Add(Bs.Knots[i] + dt);
      }
      // -- Duplicate points --
      ctrlPointList.Capacity = n;
      for (int i = 0; i < n; i++) {
        ctrlPointList.Add(ctrlPointList[i]);
      }
      // -- Duplicate control weights --
      if ((null != CtrlWeightList) && (CtrlWeightList.Count > 0)) {
        CtrlWeightList.Capacity = n;
        for (int i = 0; i < n; i++) {
          CtrlWeightList.Add(CtrlWeightList[i]);
        }
      }
      // -- Call Unwrap --
      Unwrap();
    }


    /// <summary>
    /// Converts a non-periodic BSpline to a clamped BSpline.  Assures that the control points will all be visited a minimum number of times.
    /// </summary>
    public void Clamp() {
      // A periodic knot vector has no ends to clamp, so it is rejected.
      if (Bs.IsPeriodic) {
        throw new Exception("Unable to clamp a periodic B-spline.");
      }
      int degree = Bs.Degree;
      // -- Look for min --
      if (Bs.Knots[degree] != Bs.Knots[0]) {
        int id = degree; // first index where knot value may be modified
        double t = Bs.Knots[id];
        int mult = Bs.GetMulti(id);
        if (mult < degree) {
          // The first usable knot is raised to full multiplicity Degree. Knot insertion keeps the
          // shape unchanged while the curve comes to pass through a control point there.
          InsertKnot(t, degree - mult);
        }
        id = 0;
        // Finds the first occurrence of t after the insertion. The knots before it, and as many
        // leading control points, no longer affect the visible curve.
        while (Bs.Knots[id] != t) {
          id++;
        }
        int end = id - 1;
        if (end > 0) {
          Bs.Knots.RemoveRange(0, end); // remove overlaid knots
        }
        // Knot 0 is set equal to t so that the start has multiplicity Degree+1.
        Bs.Knots[0] = t; // correction
        if (end > 0) {
          this.RemoveRangeByReference(ctrlPointList, 0, end, null, "CtrlPointList", CtrlPointListPM, true); // (knot < degree) overlaid points
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveRange(0, end);
          }
        }
      }
      // -- Look for max --
      if (Bs.Knots.GetLast() != Bs.Knots.GetLast(-degree)) {
        int id = Bs.Knots.Count - 1 - degree; // first index where knot value may be modified
        double t = Bs.Knots[id];
        int mult = Bs.GetMulti(id);
        if (mult < degree) {
          InsertKnot(t, degree - mult);
        }
        id = Bs.Knots.Count - 1;
        while (Bs.Knots[id] != t) {
          id--;
        }
        // Number of knots after index id+1, which is also the number of trailing control points to
        // drop.
        int start = Bs.Knots.Count - 1 - id - 1;
        if (start > 0) {
          Bs.Knots.RemoveRange(id + 2, start);
        }
        Bs.Knots[id + 1] = t;
        // Called even when start is 0, in which case it removes nothing.
        this.RemoveRangeByReference(ctrlPointList, ctrlPointList.Count - start, start, null, "CtrlPointList", CtrlPointListPM, true);
        if (CtrlWeightList.Count > 0) {
          CtrlWeightList.RemoveRange(CtrlWeightList.Count - start, start);
        }
      }
    }

    /// <summary>
    /// Converts a non-periodic BSpline to a clamped BSpline.  Assures that the control points will all be visited a minimum number of times.
    /// </summary>
    public void ClampRaw() {
      // This is the same as Clamp, but control point removals are not recorded for undo/redo. Knot
      // insertion still goes through InsertKnot, which records its point replacements.
      if (Bs.IsPeriodic) {
        throw new Exception("Unable to clamp a periodic B-spline.");
      }
      int degree = Bs.Degree;
      // -- Look for min --
      if (Bs.Knots[degree] != Bs.Knots[0]) {
        int id = degree; // first index where knot value may be modified
        double t = Bs.Knots[id];
        int mult = Bs.GetMulti(id);
        if (mult < degree) {
          InsertKnot(t, degree - mult);
        }
        id = 0;
        while (Bs.Knots[id] != t) {
          id++;
        }
        int end = id - 1;
        if (end > 0) {
          Bs.Knots.RemoveRange(0, end); // remove overlaid knots
        }
        Bs.Knots[0] = t; // correction
        if (end > 0) {
          this.RemoveRangeByReference(ctrlPointList, 0, end, null, "CtrlPointList", CtrlPointListPM, false); // (knot < degree) overlaid points
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveRange(0, end);
          }
        }
      }
      // -- Look for max --
      if (Bs.Knots.GetLast() != Bs.Knots.GetLast(-degree)) {
        int id = Bs.Knots.Count - 1 - degree; // first index where knot value may be modified
        double t = Bs.Knots[id];
        int mult = Bs.GetMulti(id);
        if (mult < degree) {
          InsertKnot(t, degree - mult);
        }
        id = Bs.Knots.Count - 1;
        while (Bs.Knots[id] != t) {
          id--;
        }
        int start = Bs.Knots.Count - 1 - id - 1;
        if (start > 0) {
          Bs.Knots.RemoveRange(id + 2, start);
        }
        Bs.Knots[id + 1] = t;
        this.RemoveRangeByReference(ctrlPointList, ctrlPointList.Count - start, start, null, "CtrlPointList", CtrlPointListPM, false);
        if (CtrlWeightList.Count > 0) {
          CtrlWeightList.RemoveRange(CtrlWeightList.Count - start, start);
        }
      }
    }

    /// <summary>
    /// Removes useless knots on parameterization ends.
    /// </summary>
    public void CleanEnds() {
      // The accuracy of the spline is used as the tolerance for treating knots as equal.
      int degree = Bs.Degree;
      double t = Bs.Accuracy;
      if (Bs.IsPeriodic) {
        // -- Find index of required knot to fit period's beginning --
        int index;
        // For periodic curves, counts how many trailing knots lie within the accuracy of the last
        // knot, so those knots can be rotated to the front as the start of the period.
        for (index = 1; index < Bs.Knots.Count; index++) {
          if (Bs.Knots.GetLast() - Bs.Knots.GetLast(-index) > t) {
            break;
          }
        }
        if (index > 1) {
          // -- Fit period's beginning first knot --
          Bs.Knots.Rotate(index - 1);
          for (int i = 0; i < index; i++) {
            Bs.Knots[i] = Bs.Knots[index - 1];
          }
          // Sorting is needed because the rotated knots are set to one value while the rest keep
          // their old order.
          Bs.Knots.Sort();
          ctrlPointList.Rotate(index - 1);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.Rotate(index - 1);
          }
        }
        // -- Remove useless knots --
        while (Bs.Knots[degree - 1].EqualsWithTol(Bs.Knots[degree], t)) {
          Bs.Knots.RemoveFirst();
          this.RemoveAtByReference(ctrlPointList, 0, null, "CtrlPointList", CtrlPointListPM, true);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveFirst();
          }
        }
      }
      else {
        // -- Remove useless knots --
        while (Bs.Knots[degree].EqualsWithTol(Bs.Knots[degree + 1], t)) {
          Bs.Knots.RemoveFirst();
          this.RemoveAtByReference(ctrlPointList, 0, null, "CtrlPointList", CtrlPointListPM, true);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveFirst();
          }
        }
        // The end is treated the same way, working from the last knot backwards.
        while (Bs.Knots.GetLast(-degree).EqualsWithTol(Bs.Knots.GetLast(-degree - 1), t)) {
          Bs.Knots.RemoveLast();
          this.RemoveAtByReference(ctrlPointList, ctrlPointList.Count - 1, null, "CtrlPointList", CtrlPointListPM, true);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveLast();
          }
        }
      }
    }

    /// <summary>
    /// Removes useless knots on parameterization ends.
    /// </summary>
    public void CleanEndsRaw() {
      // This is the same as CleanEnds, but point removals are not recorded for undo/redo.
      int degree = Bs.Degree;
      double t = Bs.Accuracy;
      if (Bs.IsPeriodic) {
        // -- Find index of required knot to fit period's beginning --
        int index;
        for (index = 1; index < Bs.Knots.Count; index++) {
          if (Bs.Knots.GetLast() - Bs.Knots.GetLast(-index) > t) {
            break;
          }
        }
        if (index > 1) {
          // -- Fit period's beginning first knot --
          Bs.Knots.Rotate(index - 1);
          for (int i = 0; i < index; i++) {
            Bs.Knots[i] = Bs.Knots[index - 1];
          }
          Bs.Knots.Sort();
          ctrlPointList.Rotate(index - 1);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.Rotate(index - 1);
          }
        }
        // -- Remove useless knots --
        while (Bs.Knots[degree - 1].EqualsWithTol(Bs.Knots[degree], t)) {
          Bs.Knots.RemoveFirst();
          this.RemoveAtByReference(ctrlPointList, 0, null, "CtrlPointList", CtrlPointListPM, false);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveFirst();
          }
        }
      }
      else {
        // -- Remove useless knots --
        while (Bs.Knots[degree].EqualsWithTol(Bs.Knots[degree + 1], t)) {
          Bs.Knots.RemoveFirst();
          this.RemoveAtByReference(ctrlPointList, 0, null, "CtrlPointList", CtrlPointListPM, false);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveFirst();
          }
        }
        while (Bs.Knots.GetLast(-degree).EqualsWithTol(Bs.Knots.GetLast(-degree - 1), t)) {
          Bs.Knots.RemoveLast();
          this.RemoveAtByReference(ctrlPointList, ctrlPointList.Count - 1, null, "CtrlPointList", CtrlPointListPM, false);
          if (CtrlWeightList.Count > 0) {
            CtrlWeightList.RemoveLast();
          }
        }
      }
    }

    /// <summary>
    /// Inserts a knot into the BSpline curve.
    /// </summary>
    /// <param name="inT">Value of the knot to insert.</param>
    public void InsertKnot(double inT) {
      InsertKnot(inT, 1);
    }

    /// <summary>
    /// Inserts a knot into the BSpline curve.
    /// </summary>
    /// <param name="inT">Value of the knot to add.</param>
    /// <param name="inNi">Number of knots to insert.</param>
    public void InsertKnot(double inT, int inNi) {
      // The scratch arrays limit the work to Degree+1 ≤ 31 points.
      double t = inT;
      Point[] p = new Point[31];
      double[] w = new double[31];
      // -- Get values --
      int ik;
      int p1 = 0, id;
      int mult;
      int ni = inNi;
      int deg = Bs.Degree;
      int nc = ctrlPointList.Count;
      int np;
      // Rational curves are inserted in homogeneous coordinates, meaning points multiplied by
      // their weights, and divided back afterwards.
      bool isRational = IsRational;
      double alpha;
      if (Bs.IsPeriodic) {
        // Periodic branch. The parameter is first brought into one period, and indices wrap modulo
        // the point count.
        t = Range.FitPeriodic(t);
        ik = Bs.FindInterval(t);
        mult = (Bs.Knots[ik] != t) ? 0 : Bs.GetMulti(ik);
        // Multiplicity is capped at Degree. Example: degree 3, an existing multiplicity of 2 and a
        // request for 4 insert only 1.
        if (mult + ni > deg) {
          ni = deg - mult;
        }
        if (ni <= 0) {
          return;
        }
        np = nc + ni;
        for (int j = 0; j <= deg; j++) {
          int id2 = (ik + j) % nc;
          if (isRational) {
            w[j] = CtrlWeightList[id2];
            p[j] = w[j] * ctrlPointList[id2].Pt;
          }
          else {
            p[j] = ctrlPointList[id2].Pt;
          }
        }
        // -- Enlarge list --
        if ((ik + deg) < nc) {
          ctrlPointList.Shift(ik + deg, ni);
          if (isRational) {
            CtrlWeightList.Shift(ik + deg, ni);
          }
        }
        else {
          while (ctrlPointList.Count < (nc + ni)) {
            this.InsertByReference(ctrlPointList, ctrlPointList.Count, new BasicPointRef(Point.P0), null, "CtrlPointList", CtrlPointListPM, true);
          }
          if (isRational) {
            while (CtrlWeightList.Count < (nc + ni)) {
              CtrlWeightList.Add(0d);
            }
          }
        }
        // -- Insertion --
        for (int j = 1; j <= ni; j++) {
          p1 = ik - deg + j;
          for (int i = 0; i <= deg - j - mult; i++) {
            // GetUnwrapped returns knots continued past the period, so the span denominators stay
            // positive across the wrap.
            alpha = (t - Bs.GetUnwrapped(p1 + i)) / (Bs.GetUnwrapped(i + ik + 1) - Bs.GetUnwrapped(p1 + i));
            p[i] = alpha * p[i + 1] + (1.0 - alpha) * p[i];
            if (isRational) {
              w[i] = alpha * w[i + 1] + (1.0 - alpha) * w[i];
            }
          }
          if (isRational) {
            // The new points go in at both ends of the affected window on each pass, in the manner
            // of Boehm's algorithm, with indices taken modulo the new count np.
            ReplacePoint((p1 + deg) % np, new BasicPointRef(p[0] / w[0]));
            CtrlWeightList[(p1 + deg) % np] = w[0];
            ReplacePoint((ik + deg + ni - j) % np, new BasicPointRef(p[deg - j] / w[deg - j]));
            CtrlWeightList[(ik + deg + ni - j) % np] = w[deg - j];
          }
          else {
            ReplacePoint((p1 + deg) % np, new BasicPointRef(p[0]));
            ReplacePoint((ik + deg + ni - j) % np, new BasicPointRef(p[deg - j]));
          }
        }
        id = p1; // final index
        // Fills the remaining interior points left from the last insertion pass.
        for (int j = id + 1; j < ik; j++) {
          if (isRational) {
            ReplacePoint((j + deg) % np, new BasicPointRef(p[j - id] / w[j - id]));
            CtrlWeightList[(j + deg) % np] = w[j - id];
          }
          else {
            ReplacePoint((j + deg) % np, new BasicPointRef(p[j - id]));
          }
        }
      }
      else {
        // Outside [knot[Degree], knot[pointCount]] the curve is not defined, so insertion is
        // refused.
        if (t < Bs.Knots[deg] || t > Bs.Knots[nc]) {
          throw new Exception("BSpline.InsertKnot: Unable to insert knot.");
        }
        ik = Bs.FindInterval(t);
        mult = (Bs.Knots[ik] != t) ? 0 : Bs.GetMulti(ik);
        if (mult + ni > deg) {
          ni = deg - mult;
        }
        if (ni <= 0) {
          return;
        }
        for (int j = 0; j <= deg; j++) {
          if (isRational) {
            w[j] = CtrlWeightList[ik - deg + j];
            p[j] = w[j] * ctrlPointList[ik - deg + j].Pt;
          }
          else {
            p[j] = ctrlPointList[ik - deg + j].Pt;
          }
        }
        // Opens ni empty slots at ik so that the replacements below can write the enlarged
        // polygon.
        ctrlPointList.Shift(ik, ni);
        if (isRational) {
          CtrlWeightList.Shift(ik, ni);
        }
        for (int j = 1; j <= ni; j++) {
          p1 = ik - deg + j;
          for (int i = 0; i <= deg - j - mult; i++) {
            alpha = (t - Bs.Knots[p1 + i]) / (Bs.Knots[i + ik + 1] - Bs.Knots[p1 + i]);
            // This is the same convex blend as the periodic branch. The operator | is taken here
            // as the vector from p[i] to p[i+1].
            p[i] += alpha * (p[i] | p[i + 1]);
            if (isRational) {
              w[i] = w[i] + (w[i + 1] - w[i]) * alpha;
            }
          }
          if (isRational) {
            ReplacePoint(p1, new BasicPointRef(p[0] / w[0]));
            CtrlWeightList[p1] = w[0];
            ReplacePoint(ik + ni - j, new BasicPointRef(p[deg - j] / w[deg - j]));
            CtrlWeightList[ik + ni - j] = w[deg - j];
          }
          else {
            ReplacePoint(p1, new BasicPointRef(p[0]));
            ReplacePoint(ik + ni - j, new BasicPointRef(p[deg - j]));
          }
        }
        id = p1; // final index
        for (int j = id + 1; j < ik; j++) {
          if (isRational) {
            ReplacePoint(j, new BasicPointRef(p[j - id] / w[j - id]));
            CtrlWeightList[j] = w[j - id];
          }
          else {
            ReplacePoint(j, new BasicPointRef(p[j - id]));
          }
        }
      }
      // -- Correcting knots --
      Bs.Knots.InsertMulti(ik + 1, ni, t);
    }

    /// <summary>
    /// Replaces the indicated control point by a new point.
    /// </summary>
    /// <param name="inIndex">Index of the point to be replaced.</param>
    /// <param name="inPoint">New point.</param>
    private void ReplacePoint(int inIndex, PointRef inPoint) {
      ReplacePoint(inIndex, inPoint, true);
    }

    /// <summary>
    /// Replaces the indicated control point by a new point.
    /// </summary>
    /// <param name="inIndex">Index of the point to be replaced.</param>
    /// <param name="inPoint">New point.</param>
    /// <param name="inManageUndoRedo"></param>
    private void ReplacePoint(int inIndex, PointRef inPoint, bool inManageUndoRedo) {
      // Replacement goes through SetAddress so that reference tracking, and undo when requested,
      // stay consistent.
      this.SetAddress(ctrlPointList[inIndex], inPoint, v => ctrlPointList[inIndex] = v,
        "CtrlPointList", inManageUndoRedo);
    }


    /// <summary>
    /// Removes a knot from the BSpline.
    /// </summary>
    /// <param name="inIk">Index of the knot to remove.</param>
    /// <returns>The multiplicity of the knot removed.</returns>
    public int RemoveKnot(int inIk) {
      return RemoveKnot(inIk, 1);
    }

    /// <summary>
    /// Removes knots from the BSpline.
    /// </summary>
    /// <param name="inIk">Index of the knot to remove.</param>
    /// <param name="inNe">Number of knots to remove.</param>
    /// <returns>The multiplicity of the knots removed.</returns>
    public int RemoveKnot(int inIk, int inNe) {
      int first, last;
      int removed = 0;
      int deg = Bs.Degree;
      int nc = ctrlPointList.Count;
      int ord = deg + 1;
      int knotMult = Bs.GetMulti(inIk);
      int k = inIk;
      // Index of the middle point used when compacting the control polygon after removal.
      int t = (2 * k - knotMult - deg) / 2;
      int i = k - knotMult;
      int j = k - deg;
      double u = Bs.Knots[k];
      // A knot is removed only if the rebuilt polygon reproduces the curve to within 1e-5 (squared
      // 1e-10). Otherwise the loop stops early.
      double toll = 1e-5;
      double toll2 = toll * toll;
      // -- Temporary points --
      List<Point> tmpp = new List<Point>(nc);
      for (int ii = 0; ii < nc; ii++) {
        tmpp.Add(Point.P0);
      }
      int tt;
      // Each pass tries to remove one more copy of the knot, widening the window [j, i] by one on
      // each side.
      for (tt = 0; tt < inNe; tt++) {
        double alphai, alphaj;
        int a = j - 1;
        int b = 0;
        int c = 1;
        int m = i - a;
        tmpp[0] = ctrlPointList[a].Pt;
        tmpp[i + 1 - a] = ctrlPointList[i + 1].Pt;
        first = j;
        last = i;
        // Solves for the new points from both ends toward the middle, and stores them in tmpp
        // relative to index a.
        while ((last - first) > tt) {
          alphai = (u - Bs.Knots[first]) / (Bs.Knots[first + ord + tt] - Bs.Knots[first]);
          alphaj = (u - Bs.Knots[last - tt]) / (Bs.Knots[last + ord] - Bs.Knots[last - tt]);
          tmpp[c] = (ctrlPointList[first].Pt - (1.0 - alphai) * tmpp[c - 1]) / alphai;
          tmpp[m] = (ctrlPointList[last].Pt - alphaj * tmpp[m + 1]) / (1.0 - alphaj);
          first = first + 1;
          last = last - 1;
          c = c + 1;
          m = m - 1;
        }
        // Removal is accepted only if the two solutions meet, or if the middle point is matched
        // within tolerance.
        if ((last - first) < tt) {
          if (tmpp[c - 1].GetSqrDistance(tmpp[m + 1]) < toll2) {
            b = 1;
            removed = removed + 1;
          }
        }
        else {
          alphai = (u - Bs.Knots[first]) / (Bs.Knots[first + ord + tt] - Bs.Knots[first]);
          if (ctrlPointList[first].GetSqrDistance(alphai * tmpp[c + tt + 1] + (1.0 - alphai) * tmpp[c - 1]) < toll2) {
            b = 1;
            removed = removed + 1;
          }
        }
        if (b == 0) {
          break;
        }
        first = j;
        last = i;
        // Accepted points are written back at once, so the next pass starts from the reduced
        // polygon.
        while ((last - first) > tt) {
          ctrlPointList[first] = new BasicPointRef(tmpp[first - a]);
          ctrlPointList[last] = new BasicPointRef(tmpp[last - a]);
          first = first + 1;
          last = last - 1;
        }
        j = j - 1;
        i = i + 1;
      }
      if (tt == 0) {
        return removed;
      }
      Bs.Knots.RemoveRange(k + 1 - tt, tt);
      last = t;
      first = t;
      // Works out, from tt, how far the removal zone spreads on each side of t, alternating right
      // and left.
      for (i = 1; i < tt; i++) {
        if ((i % 2) == 1) {
          first = first + 1;
        }
        else {
          last = last - 1;
        }
      }
      nc = ctrlPointList.Count;
      // Closes the gap left by the removed points by shifting the tail down.
      for (i = first + 1; i < nc; i++) {
        ctrlPointList[last] = ctrlPointList[i];
        if (IsRational) {
          CtrlWeightList[last] = CtrlWeightList[i];
        }
        last = last + 1;
      }
      ctrlPointList.RemoveRange(last, i - last);
      if (IsRational) {
        CtrlWeightList.RemoveRange(last, i - last);
      }
      return removed;
    }

    #region Properties (Shape)

    /// <summary>
    /// Gets or sets all the control points of the curve.
    /// </summary>
    /// <value>
    /// The control point list.
    /// </value>
    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public List<PointRef> CtrlPointList {
      [DebuggerStepThrough]
      get {
        return ctrlPointList;
      }
      [DebuggerStepThrough]
      set {
        SetCtrlPointList(value, true);
      }
    }

    /// <summary>
    /// Set all the control points of the curve.
    /// </summary>
    /// <param name="inValue">The control point list.</param>
    /// <param name="inManageUndoRedo"></param>
    public void SetCtrlPointList(List<PointRef> inValue, bool inManageUndoRedo) {
      // Setting the list replaces its references through SetAddresses and raises a Shape change.
      this.SetAddresses(ctrlPointList, inValue, v => {
        ctrlPointList = v;
        OnPropertyChanged("CtrlPointList", PropertyModifications.Shape);
      }, "CtrlPointList", inManageUndoRedo);
    }

    /// <summary>
    /// Sets the point list without updating
    /// </summary>
    /// <param name="inValue"></param>
    public void SetCtrlPointListRaw(List<PointRef> inValue) {
      // No undo, change notification or reference bookkeeping is done here.
      ctrlPointList = inValue;
    }

    /// <summary>
    /// Gets or sets the ids of the control polygon points of the curve.
    /// </summary>
    /// <value>
    /// The control point ids.
    /// </value>
    [DataMember]
    public int[] CtrlPointListIds {
      get {
        return ctrlPointList?.ToRefIds();
      }
      set {
        if (null == value) {
          return;
        }
        // Deserialization creates a list of the right length that ResolveAddresses then fills by
        // index.
        ctrlPointList = ListExtensions.NewList<PointRef>(value.Length);
        ResolveAddresses(value, ctrlPointList, (i, r) => ctrlPointList[i] = (PointRef) r, "CtrlPointList");
      }
    }

    /// <summary>
    /// Sets the indicated control point.
    /// </summary>
    /// <param name="inIndix">The index in the control polygon.</param>
    /// <param name="inCtrlPoint">The new control point.</param>
    /// <param name="inManageUndoRedo"></param>
    public void SetCtrlPoint(int inIndix, PointRef inCtrlPoint, bool inManageUndoRedo) {
      this.SetAddress(ctrlPointList[inIndix], inCtrlPoint, v => {
        ctrlPointList[inIndix] = v;
        OnPropertyChanged("CtrlPointList", PropertyModifications.Shape);
      }, "CtrlPointList", inManageUndoRedo);
    }

    /// <summary>
    /// Sets the indicated control point without modifying the edition state
    /// </summary>
    /// <param name="inIndix"></param>
    /// <param name="inCtrlPoint"></param>
    public void SetCtrlPointRaw(int inIndix, PointRef inCtrlPoint) {
      ctrlPointList[inIndix] = inCtrlPoint;
    }

    #endregion


    #region Constructors and finalizers

    /// <summary>
    /// Initializes a new instance of the <see cref="BSplineCurve" /> class.
    /// </summary>
    public BSplineCurve() {
      Bs = new BSpline();
      ctrlPointList = new List<PointRef>();
      CtrlWeightList = new List<double>();
    }

    /// <summary>
    /// Initializes a new instance of a <c>BSplineCurve</c> with the data provided in parameters.
    /// </summary>
    /// <param name="inBs">The BSpline structure of the curve.</param>
    /// <param name="inCtrlPointList">The list of control points.</param>
    public BSplineCurve(BSpline inBs, List<PointRef> inCtrlPointList) : base(inBs.GetRange()) {
      // The knot range is passed to the base as the curve range. The point list and the spline
      // object are shared with the caller, not copied.
      Bs = inBs;
      SetCtrlPointListRaw(inCtrlPointList);
      CtrlWeightList = new List<double>();
    }

    /// <summary>
    /// Initializes a new instance of a <c>BSplineCurve</c> with the data provided in parameters.
    /// </summary>
    /// <param name="inBs">The B spline structure of the curve.</param>
    /// <param name="inCtrlPointList">The control point list.</param>
    /// <param name="inCtrlWeightList">The control weight list.</param>
    public BSplineCurve(BSpline inBs, List<PointRef> inCtrlPointList, List<double> inCtrlWeightList) : base(inBs.GetRange()) {
      Bs = inBs;
      SetCtrlPointListRaw(inCtrlPointList);
      CtrlWeightList = inCtrlWeightList;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BSplineCurve" /> class, copy constructor.
    /// </summary>
    /// <param name="inBSplineCurve">The in b spline curve.</param>
    /// <param name="inRange">The in range.</param>
    protected BSplineCurve(BSplineCurve inBSplineCurve, Range1D inRange) : base(inBSplineCurve, inRange) {
      Bs = new BSpline(inBSplineCurve.Bs);
      // A shallow copy: the list is new but the point references are shared.
      SetCtrlPointListRaw(new List<PointRef>(inBSplineCurve.ctrlPointList));
      CtrlWeightList = new List<double>(inBSplineCurve.CtrlWeightList);
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="BSplineCurve" /> class.
    /// </summary>
    /// <param name="inReader">The source</param>
    protected BSplineCurve([NotNull] IReader inReader) : base(inReader) {
      Bs = inReader.ReadReadable<BSpline>("Bs");
      inReader.ReadAddresses<PointRef>("CtrlPointList", this, l => ctrlPointList = l, (i, r) => ctrlPointList[i] = r);
      CtrlWeightList = inReader.ReadDoubles("CtrlWeightList");
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="BSplineCurve" /> class.
    /// </summary>
    /// <param name="inBSplineCurve">The in b spline curve.</param>
    public BSplineCurve([NotNull] BSplineCurve inBSplineCurve) : this(inBSplineCurve, null) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="BSplineCurve" /> class.
    /// </summary>
    /// <param name="inBSplineCurve">The in b spline curve.</param>
    /// <param name="inInfos">The in infos.</param>
    public BSplineCurve(BSplineCurve inBSplineCurve, CopyingInfos inInfos) : base(inBSplineCurve, inInfos) {
      Bs = new BSpline(inBSplineCurve.Bs);
      if (inInfos != null) {
        // With copying infos, the infos decide how point references are copied. Otherwise the
        // references are shared.
        SetCtrlPointListRaw(inBSplineCurve.ctrlPointList == null ? null : inInfos.Copy(inBSplineCurve.ctrlPointList));
      }
      else {
        SetCtrlPointListRaw(inBSplineCurve.ctrlPointList == null ? null : new List<PointRef>(inBSplineCurve.ctrlPointList));
      }
      CtrlWeightList = new List<double>(inBSplineCurve.CtrlWeightList);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BSplineCurve" /> class. Construction by frame: copy constructor.
    /// </summary>
    /// <param name="inBSplineCurve">The in b spline curve.</param>
    /// <param name="inFrame">The in frame.</param>
    private BSplineCurve(BSplineCurve inBSplineCurve, Frame inFrame) : base(inBSplineCurve, null) {
      Bs = new BSpline(inBSplineCurve.Bs);
      ctrlPointList = new List<PointRef>(inBSplineCurve.ctrlPointList.Count);
      for (int i = 0; i < inBSplineCurve.ctrlPointList.Count; i++) {
        // Every point is converted to absolute coordinates and stored as a new point, so the copy
        // does not depend on the frame.
        ctrlPointList.Add(new BasicPointRef(inFrame.ToAbsolute(inBSplineCurve.ctrlPointList[i].Pt)));
      }
      CtrlWeightList = new List<double>(inBSplineCurve.CtrlWeightList);
    }

    /// <summary>
    /// Makes the specified in degree.
    /// </summary>
    /// <param name="inDegree">The in degree.</param>
    /// <param name="inPeriodic">if set to <c>true</c> [in periodic].</param>
    /// <param name="inKnots">The in knots.</param>
    /// <param name="inKnotMultiplicities">The in knot multiplicities.</param>
    /// <param name="inCtrlPointList">The in CTRL point list.</param>
    /// <param name="inCtrlWeightList">The in CTRL weight list.</param>
    /// <returns></returns>
    public static BSplineCurve Make(int inDegree, bool inPeriodic, List<double> inKnots,
      List<int> inKnotMultiplicities, List<PointRef> inCtrlPointList, List<double> inCtrlWeightList) {
      BSplineCurve bspline = new BSplineCurve();
      bspline.Bs.Degree = inDegree;
      bspline.Bs.IsPeriodic = inPeriodic;
      // Expands knot/multiplicity pairs into a flat knot vector. Example: knots 0,1 with
      // multiplicities 3,3 give 0,0,0,1,1,1.
      List<double> knots = new List<double>(inKnots.Count);
      for (int i = 0; i < inKnots.Count; i++) {
        for (int j = 0; j < inKnotMultiplicities[i]; j++) {
          knots.Add(inKnots[i]);
        }
      }
      bspline.Bs.Knots = knots;
      bspline.SetCtrlPointListRaw(inCtrlPointList);
      bspline.CtrlWeightList = inCtrlWeightList;
      bspline.Range = bspline.Bs.GetRange();
      return bspline;
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj) {
      return Equals(obj as BSplineCurve);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode() {
      // Identity hash. Equals compares contents, so equal curves may hash differently.
      return RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Unreferences the instance of the pattern.
    /// All reference provider of this object have to lose reference to this object.
    /// </summary>
    /// <param name="inManageUndoRedo">if set to <c>true</c> the action of the modification have to be add to undo/redo action manager.</param>
    public override void Unreference(bool inManageUndoRedo) {
      // Clears the point list so that the points no longer report this curve as a referrer.
      SetCtrlPointList(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }

    /// <summary>
    /// Gets the referenced items.
    /// </summary>
    /// <returns></returns>
    protected override IEnumerable<IEditable> GetReferencedItems() {
      foreach (IEditable item in base.GetReferencedItems()) {
        yield return item;
      }
      if (ctrlPointList != null) {
        for (int i = 0; i < ctrlPointList.Count; i++) {
          yield return ctrlPointList[i];
        }
      }
    }

    /// <summary>
    /// Gets the curve type informations.
    /// </summary>
    /// <param name="inStringBuilder">The string writter.</param>
    /// <returns>
    ///   <c>true</c> if supported.
    /// </returns>
    public override bool GetInformations(StringBuilder inStringBuilder) {
      inStringBuilder.Append(Resources.BSplineCurve_Title);
      inStringBuilder.Append(Environment.NewLine);
      inStringBuilder.Append(Resources.BSplineCurve_Degree);
      inStringBuilder.Append(" = ");
      inStringBuilder.Append(Bs.Degree);
      inStringBuilder.Append(Environment.NewLine);
      inStringBuilder.Append(Resources.BSplineCurve_IsPeriodic);
      inStringBuilder.Append(" = ");
      inStringBuilder.Append(Bs.IsPeriodic ? Base.Properties.Resources.Global_Yes : Base.Properties.Resources.Global_No);
      inStringBuilder.Append(Environment.NewLine);
      return true;
    }

    #endregion


    #region Geometry transformation methods

    /// <summary>
    /// Copies the curve considering it geometrically relative to a BasicFrame. The returned copy has an absolute geometry independent from the initial reference frame.
    /// </summary>
    /// <param name="inFrame">The frame to which the curve is referenced</param>
    /// <returns>Returns a copy of the curve with an absolute geometry independent from the initial reference frame.</returns>
    public override Curve CopyAbsolute(Frame inFrame) {
      return new BSplineCurve(this, inFrame);
    }
    #endregion


    #region Advanced operations

    /// <summary>
    /// Returns the option a part of the curve, from a starting point and an ending point. It if possible a full copy otherwise a partial one.
    /// If the curve is periodic tStart and tEnd are not mandatory, if they are null, full copy is returned
    /// It the curve is not closed and the order of the parameters are swap, the wire is reverse.
    /// </summary>
    /// <param name="inTrimStart">The start point.</param>
    /// <param name="inTrimEnd">The end point.</param>
    /// <param name="inSameOrientation">orientation</param>
    /// <returns></returns>
    public override Curve GetTrimCurve(ITrimmingPoint inTrimStart, ITrimmingPoint inTrimEnd, bool inSameOrientation) {
      Range1D r = GetRange(false, false);
      double tStart = r.Min;
      double tEnd = r.Max;
      // A missing trimming point falls back to the corresponding end of the current range.
      double trimTStart = inTrimStart?.GetTrimmingParameter(this) ?? tStart;
      double trimTEnd = inTrimEnd?.GetTrimmingParameter(this) ?? tEnd;
      if (null != inTrimStart) {
        tStart = trimTStart;
      }
      if (null != inTrimEnd) {
        tEnd = trimTEnd;
      }
      bool isPeriodic = IsFullRangePeriodic();
      if (isPeriodic) {
        // On a periodic curve, equal ends mean one full turn. Orientation decides in which
        // direction the period is added.
        if (tStart.EqualsWithTolFast(tEnd)) {
          if (inSameOrientation) {
            tEnd = tStart + r.Span;
          }
          else {
            tStart = tEnd + r.Span;
          }
        }
        return MakeBasicCopy(new Range1D(tStart, tEnd));
      }
      Curve copy = MakeBasicCopy(new Range1D(tStart, tEnd));
      if (!inSameOrientation) {
        // Non-periodic copies are reversed, and their range is swapped so it follows the new
        // orientation.
        copy.ReverseOrientationRaw();
        copy.SetRangeRaw(new Range1D(tEnd, tStart));
      }
      return copy;
    }

    /// <summary>
    /// Returns knots and their multiplicities.
    /// </summary>
    /// <param name="outKnots">The knots.</param>
    /// <param name="outKnotMultiplicities">The multiplicities of the knots.</param>
    public void GetKnotsAndMultiplicities(out List<double> outKnots, out List<int> outKnotMultiplicities) {
      int nk = Bs.Knots.Count;
      outKnots = new List<double>(nk);
      outKnotMultiplicities = new List<int>(nk);
      // The lists are sized for the worst case of all knots being distinct, and the unused tail
      // is removed at the end.
      for (int i = 0; i < nk; i++) {
        outKnots.Add(0.0);
        outKnotMultiplicities.Add(0);
      }
      int ni = 0, j = 0;
      while (ni < nk) {
        outKnotMultiplicities[j] = Bs.GetMulti(ni);
        outKnots[j] = Bs.Knots[ni];
        // Jumps past all copies of the current knot.
        ni = ni + outKnotMultiplicities[j];
        j = j + 1;
      }
      outKnots.RemoveRange(j, nk - j);
      outKnotMultiplicities.RemoveRange(j, nk - j);
    }

    /// <summary>
    /// Determines whether this instance is valid.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </returns>
    public bool CheckIsValid() {
      if (!Bs.CheckIsValid()) {
        return false;
      }
      if (Bs.NumberOfFunctions != ctrlPointList.Count) {
        return false;
      }
      if (IsRational && (CtrlWeightList.Count != ctrlPointList.Count)) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Verifies if the curve has its control points all coincident.
    /// </summary>
    public bool IsDegenerated {
      [DebuggerStepThrough]
      get {
        for (int i = 0; i < (ctrlPointList.Count - 1); i++) {
          if (!ctrlPointList[i].Pt.CoincidesWith(ctrlPointList[i + 1].Pt, 1e-9)) {
            return false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Verifies if the curve is rational or not.
    /// </summary>
    public bool IsRational {
      [DebuggerStepThrough]
      get {
        // An empty weight list means a non-rational curve. A rational curve must have one weight
        // per control point.
        return CtrlWeightList.Count > 0;
      }
    }

    /// <summary>
    /// Determines whether a periodic BSpline curve is wrappable or not
    /// </summary>
    /// <returns></returns>
    public bool IsWrappable {
      get {
        if (!Bs.IsWrappable) {
          return false;
        }
        int n = Bs.Degree;
        int nc = ctrlPointList.Count;
        for (int i = 0; i < n; i++) {
          // Wrappable when the last Degree points repeat the first Degree points, and the weights
          // match where the curve is rational.
          if (!ctrlPointList[i].Pt.CoincidesWith(ctrlPointList[nc - n + i].Pt)) {
            return false;
          }
        }
        if ((ctrlPointList.Count > 0) && (CtrlWeightList.Count > 0)) {
          for (int i = 0; i < n; i++) {
            if (!CtrlWeightList[i].EqualsWithTol(CtrlWeightList[nc - n + i], 1e-9)) {
              return false;
            }
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Gets the topology of the curve.
    /// </summary>
    /// <returns></returns>
    public override Topology GetTopology() {
      return Topology.BSpline;
    }

    /// <summary>
    /// Gets the original curve.
    /// </summary>
    /// <returns></returns>
    public override Curve GetOriginalCurve() {
      return this;
    }


    /// <summary>
    /// Determines if the specified copy is similar, with tolerances.
    /// </summary>
    /// <param name="inOther">A similar.</param>
    /// <returns></returns>
    public override bool IsSimilar(object inOther) {
      BSplineCurve other = inOther as BSplineCurve;
      if (other == null) {
        return false;
      }
      if (!Editable.AreSimilar(Bs, other.Bs)) {
        return false;
      }
      if (!Editable.AreSimilar(ctrlPointList, other.ctrlPointList)) {
        return false;
      }
      if (!CtrlWeightList.ListEqualsWithTol(other.CtrlWeightList)) {
        return false;
      }
      return base.IsSimilar(other);
    }


    /// <summary>
    /// Equalises the specified copy without considering it partially.
    /// </summary>
    /// <param name="inOther">A similar.</param>
    /// <returns></returns>
    public override bool Equalise(object inOther) {
      BSplineCurve other = inOther as BSplineCurve;
      if (other == null) {
        return false;
      }
      bool modified = false;
      if (!Bs.Equals(other.Bs)) {
        Bs = new BSpline(other.Bs);
        modified = true;
      }
      if (!ctrlPointList.ListReferenceEquals(other.ctrlPointList)) {
        CtrlPointList = new List<PointRef>(other.ctrlPointList);
        modified = true;
      }
      if (!CtrlWeightList.ListEqualsWithTol(other.CtrlWeightList)) {
        CtrlWeightList = new List<double>(other.CtrlWeightList);
        modified = true;
      }
      return modified | base.Equalise(other);
    }

    /// <summary>
    /// Gets the know type.
    /// </summary>
    /// <returns></returns>
    [PreserveAttribute]
    private static IEnumerable<Type> GetKnownType() {
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// Gets the identifier of the correspondent domaine object.
    /// </summary>
    /// <returns></returns>
    public override Guid GetTypeIdentifier() { return TypeIdentifier; }



    /// <summary>
    /// Returns the instantiate known object delegate for this instance
    /// </summary>
    /// <returns></returns>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
      return () => new BSplineCurve();
    }

    /// <summary>
    /// Returns the instantiate known object delegate for this instance
    /// </summary>
    /// <returns></returns>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
      return reader => new BSplineCurve(reader);
    }

    /// <summary>
    /// Gets the know types.
    /// </summary>
    /// <returns></returns>
    public override Type[] GetKnownTypes() {
      return new [] { typeof(BSplineCurve) };
    }



    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns></returns>
    public override object Clone() {
      return new BSplineCurve(this);
    }

    /// <summary>
    /// Copies the object by setting new reference to this object. The references to the other objects are dependent of the provider <c>CopyingInfos</c>
    /// </summary>
    /// <param name="inInfos">Copying informations.</param>
    /// <returns></returns>
    public override object Copy(CopyingInfos inInfos) {
      return new BSplineCurve(this, inInfos);
    }

    #endregion

    /// <summary>
    /// Writes the raw.
    /// </summary>
    /// <param name="inWriter">The in writer.</param>
    protected override long WriteRaw(IWriter inWriter) {
      long memSize = base.WriteRaw(inWriter);
      memSize += inWriter.WriteWritable<BSpline>("Bs", Bs);
      memSize += inWriter.WriteAddresses("CtrlPointList", ctrlPointList);
      memSize += inWriter.WriteDoubles("CtrlWeightList", CtrlWeightList);
      return memSize;
    }

    /// <summary>
    /// Reads the raw.
    /// </summary>
    /// <param name="inReader">The in reader.</param>
    protected override void ReadRaw(IReader inReader) {
      base.ReadRaw(inReader);
      Bs = inReader.ReadReadable<BSpline>("Bs");
      inReader.ReadAddresses<PointRef>("CtrlPointList", this, l => ctrlPointList = l, (i, r) => ctrlPointList[i] = r);
      CtrlWeightList = inReader.ReadDoubles("CtrlWeightList");
    }

    #region Geometry methods

    #region Functions evaluation

    /// <summary>
    /// Each thread gets its own scratch basis buffer, so concurrent evaluation does not share it
    /// and does not allocate on every call.
    /// </summary>
    [ThreadStatic]
    private static GetPointData getPointData = null;

    private static GetPointData GetGetPointData {
      [DebuggerStepThrough]
      get {
        if (getPointData == null) {
          getPointData = new GetPointData();
        }
        return getPointData;
      }
    }

    private sealed class GetPointData {
      public double[] bvs;

      public GetPointData() {
        bvs = new double[31];
      }
    }

    /// <summary>
    /// Gets the point at the indicated parameter.
    /// </summary>
    /// <param name="inParameter">The indicated parameter.</param>
    /// <returns></returns>
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public override Point GetPoint(double inParameter) {
      GetPointData data = GetGetPointData;
      double[] bvs = data.bvs;
      double t = FitParameter(inParameter);
      // n1 is the index of the first non-zero basis function. The Degree+1 values follow it in
      // bvs.
      int n1 = Bs.GetValuesNZ(t, ref bvs);
      int nb = Bs.NumberOfFunctions;
      double pX = 0.0;
      double pY = 0.0;
      double pZ = 0.0;
      if (IsRational) {
        double W = 0.0;
        for (int i = 0; i <= Bs.Degree; i++) {
          double w = bvs[i];
          if (!w.EqualsWithTolFast(0d)) {
            // The modulo wraps indices for periodic curves. For open curves k stays below nb.
            int k = (n1 + i) % nb;
            Point pt = ctrlPointList[k].Pt;
            w = CtrlWeightList[k] * w;
            pX = pX + w * pt.X;
            pY = pY + w * pt.Y;
            pZ = pZ + w * pt.Z;
            W = W + w;
          }
        }
        // Rational points divide by the sum of weighted basis values, so a zero total cannot be
        // evaluated.
        if (Math.Abs(W) < double.Epsilon) {
          throw new Exception("Total weight is null.");
        }
        W = 1.0 / W;
        pX *= W;
        pY *= W;
        pZ *= W;
      }
      else {
        for (int i = 0; i <= Bs.Degree; i++) {
          double w = bvs[i];
          if (!w.EqualsWithTolFast(0d)) {
            int k = (n1 + i) % nb;
            Point pt = ctrlPointList[k].Pt;
            pX = pX + w * pt.X;
            pY = pY + w * pt.Y;
            pZ = pZ + w * pt.Z;
          }
        }
      }
      return new Point(pX, pY, pZ);
    }



    /// <summary>
    /// Gets the full range of the parameter span of the curve.
    /// </summary>
    /// <param name="outRange">The full range.</param>
    /// <returns>
    ///   <c>true</c> if the curve is periodic; otherwise, <c>false</c>
    /// </returns>
    public override bool GetFullRange(out Range1D outRange) {
      outRange = Bs.GetRange();
      return Bs.IsPeriodic;
    }

    /// <summary>
    /// Determines whether the full range of the curve is periodic.
    /// </summary>
    /// <returns></returns>
    public override bool IsFullRangePeriodic() {
      return Bs.IsPeriodic;
    }


    /// <summary>
    /// Converts the linear accuracy into parameter accuracy for the given value. The new accuracy is never smaller than the BSpline accuracy
    /// </summary>
    /// <param name="inT">The in t.</param>
    /// <returns></returns>
    public override double GetSqrAccuracy(double inT) {
      // The parameter accuracy is the linear accuracy divided by the speed. Example: a squared
      // speed of 4 gives 1e-18/4 = 2.5e-19, which is below 1e-18, so the spline accuracy is used
      // instead.
      double derivative = GetDerivative(Degree.I, inT).SqrNorm;
      if (derivative > 1e-18) {
        double accuracy = 1e-18 / derivative;
        if (accuracy > 1e-18) {
          return accuracy;
        }
      }
      return Bs.SqrAccuracy;
    }

    /// <summary>
    /// Converts the linear accuracy into parameter accuracy for the given value. The new accuracy is never smaller than the BSpline accuracy
    /// </summary>
    /// <param name="inT">The in t.</param>
    /// <returns></returns>
    public override double GetAccuracy(double inT) {
      double derivative = GetDerivative(Degree.I, inT).Norm;
      if (derivative > 1e-9) {
        double accuracy = 1e-9 / derivative;
        if (accuracy > 1e-9) {
          return accuracy;
        }
      }
      return Bs.Accuracy;
    }

    /// <summary>
    /// Gets the derivative, in direction of the parameter, at the indicated parameter.
    /// </summary>
    /// <param name="inDegree">The indicated parameter.</param>
    /// <param name="inParameter"></param>
    /// <returns></returns>
    public override Vector GetDerivative(Degree inDegree, double inParameter) {
      int n;
      switch (inDegree) {
        case Degree.I:
          n = 1;
          break;
        case Degree.II:
          n = 2;
          break;
        case Degree.III:
          n = 3;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(inDegree), inDegree, null);
      }
      Vector[] vs = new Vector[n];
      GetDerivatives(n, inParameter, out Point _, vs);
      return vs[n - 1];
    }

    /// <summary>
    /// Gets the derivative, in direction of the parameter, at the indicated parameter and side.
    /// </summary>
    /// <param name="inDegree">The indicated parameter.</param>
    /// <param name="inParameter"></param>
    /// <param name="inSide">The indicaed side.</param>
    /// <returns></returns>
    public override Vector GetDerivative(Degree inDegree, double inParameter, DerivativeSideType inSide) {
      double t = inParameter;
      if (inSide != DerivativeSideType.None) {
        t = FitParameter(t);
        // At a knot the derivative may be discontinuous, so evaluation moves a tiny, speed-scaled
        // step to the requested side.
        if (Bs.Knots.Contains(t)) {
          switch (inSide) {
            case DerivativeSideType.Left:
              t -= 1.0e-3 * GetAccuracy(t);
              break;
            case DerivativeSideType.Right:
              t += 1.0e-3 * GetAccuracy(t);
              break;
            case DerivativeSideType.None:
              // -- Never called. Impossible. --
              break;
          }
          t = FitParameter(t);
        }
      }
      return GetDerivative(inDegree, t);
    }


    [ThreadStatic]
    private static GetDerivativesData dataGetDerivatives = null;

    private static GetDerivativesData DataGetDerivatives {
      [DebuggerStepThrough]
      get {
        if (dataGetDerivatives == null) {
          dataGetDerivatives = new GetDerivativesData();
        }
        return dataGetDerivatives;
      }
    }

    private sealed class GetDerivativesData {
      public double[,] bvs;

      public GetDerivativesData() {
        bvs = new double[4, 31];
      }
    }

    /// <summary>
    /// Gets the derivatives, in direction of the parameter, at the indicated parameter and sides.
    /// </summary>
    /// <param name="inDegree">The indicated parameter.</param>
    /// <param name="inParameter"></param>
    /// <param name="inSide">The indicaed sides.</param>
    /// <param name="ioDerivatives"></param>
    /// <param name="outPoint"></param>
    public override void GetDerivatives(Degree inDegree, double inParameter, DerivativeSideType inSide, Vector[] ioDerivatives, out Point outPoint) {
      double t = inParameter;
      if (inSide != DerivativeSideType.None) {
        t = FitParameter(t);
        if (Bs.Knots.Contains(t)) {
          switch (inSide) {
            case DerivativeSideType.Left:
              t -= 1.0e-3 * GetAccuracy(t);
              break;
            case DerivativeSideType.Right:
              t += 1.0e-3 * GetAccuracy(t);
              break;
            case DerivativeSideType.None:
              // -- Never called. Impossible. --
              break;
          }
          t = FitParameter(t);
        }
      }
      int n;
      switch (inDegree) {
        case Degree.I:
          n = 1;
          break;
        case Degree.II:
          n = 2;
          break;
        case Degree.III:
          n = 3;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(inDegree), inDegree, null);
      }
      GetDerivatives(n, t, out outPoint, ioDerivatives);
    }

    /// <summary>
    /// Gets the derivatives of the Curve until degree+1 in parameter, at the indicated parameter.
    /// </summary>
    /// <param name="inDegree"></param>
    /// <param name="inT">The indicated parameter.</param>
    /// <param name="outPoint"></param>
    /// <param name="outDerivatives"></param>
    /// <returns></returns>
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    private void GetDerivatives(int inDegree, double inT, out Point outPoint, Vector[] outDerivatives) {
      outPoint = Point.P0;
      double t = FitParameter(inT);
      GetDerivativesData data = DataGetDerivatives;
      double[,] bvs = data.bvs;
      // bvs[j, i] holds the j-th derivative of the i-th non-zero basis function. Row 0 holds the
      // values.
      int n1 = Bs.GetDerivsNZ(inDegree, t, ref bvs);
      int nb = Bs.NumberOfFunctions;
      int deg = Bs.Degree;
      if (IsRational) {
        // Buffers of size 4 allow derivatives up to the third.
        double[] pX = new double[4];
        double[] pY = new double[4];
        double[] pZ = new double[4];
        double[] W = new double[4];
        for (int j = 0; j <= inDegree; j++) {
          double vX = 0, vY = 0, vZ = 0, vW = 0;
          for (int i = 0; i <= deg; i++) {
            int k = (n1 + i) % nb;
            Point pt = ctrlPointList[k].Pt;
            double w = CtrlWeightList[k] * bvs[j, i];
            vX = vX + w * pt.X;
            vY = vY + w * pt.Y;
            vZ = vZ + w * pt.Z;
            vW = vW + w;
          }
          pX[j] = vX;
          pY[j] = vY;
          pZ[j] = vZ;
          W[j] = vW;
        }
        // The rational derivatives come from the quotient rule in its Leibniz form: Ck = (Ak - sum
        // of binomial(k, i)·wi·Ck-i - wk·C) / w0.
        if (Math.Abs(W[0]) < 1e-9) {
          throw new Exception("Total weight is null.");
        }
        double invW = 1.0 / W[0];
        outPoint.X = pX[0] * invW;
        outPoint.Y = pY[0] * invW;
        outPoint.Z = pZ[0] * invW;
        for (int j = 1; j <= inDegree; j++) {
          int i = j - 1;
          Vector v = new Vector(pX[j], pY[j], pZ[j]);
          for (int k = 1; k < j; k++) {
            v -= BinomialCoefficients.Get(j, k) * W[k] * outDerivatives[i - k];
          }
          double v2 = W[j];
          v -= new Vector(v2 * outPoint.X, v2 * outPoint.Y, v2 * outPoint.Z);
          v /= W[0];
          outDerivatives[i] = v;
        }
      }
      else {
        for (int j = 0; j <= inDegree; j++) {
          double tX = 0, tY = 0, tZ = 0;
          for (int i = 0; i <= deg; i++) {
            int k = (n1 + i) % nb;
            Point pt = ctrlPointList[k].Pt;
            double w = bvs[j, i];
            tX = tX + w * pt.X;
            tY = tY + w * pt.Y;
            tZ = tZ + w * pt.Z;
          }
          if (j == 0) {
            outPoint.X = tX;
            outPoint.Y = tY;
            outPoint.Z = tZ;
          }
          else {
            outDerivatives[j - 1] = new Vector(tX, tY, tZ);
          }
        }
      }
    }

    #endregion


    #region Approximation and projection

    /// <summary>
    /// Creates a PolylineCurve approximation of the curve with respect to the specified tolerances. The number of vertices is depending of the curvature of the curve.
    /// </summary>
    /// <param name="inLinearTolerance">The linear tolerance.</param>
    /// <param name="inAngularTolerance">The angular tolerance (radians).</param>
    /// <param name="inEval">A delegate used to evaluate whether to add a point to the polyline or not. Can be <c>null</c>.</param>
    /// <returns></returns>
    public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval) {
      double ts, te;
      ts = Range.Min;
      te = Range.Max;
      if (IsFullRangePeriodic()) {
        Range1D fullRange;
        GetFullRange(out fullRange);
        // A full-period range is sampled from ts to the period end and then from the period start
        // to ts, so the polyline begins at the range start.
        if (Math.Abs(Range.Span).EqualsWithTolFast(Math.Abs(fullRange.Span))) {
          ts = fullRange.Fit(ts);
          PolylineCurve pl = GetPolyline(inLinearTolerance, inAngularTolerance, inEval, ts, fullRange.Max);
          pl.AddRange(GetPolyline(inLinearTolerance, inAngularTolerance, inEval, fullRange.Min, ts));
          if (Range.Max < Range.Min) {
            pl.Reverse();
          }
          return pl;
        }
        // A range that wraps past the period end is split at the seam.
        if (ts > te) {
          PolylineCurve pl = GetPolyline(inLinearTolerance, inAngularTolerance, inEval, ts, fullRange.Max);
          pl.AddRange(GetPolyline(inLinearTolerance, inAngularTolerance, inEval, fullRange.Min, te));
          return pl;
        }
        return GetPolyline(inLinearTolerance, inAngularTolerance, inEval, ts, te);
      }
      else {
        if (ts > te) {
          PolylineCurve pl = null;
          try {
            // For a reversed non-periodic range, the range is set temporarily in increasing order
            // for sampling and restored even if sampling throws.
            SetRangeRaw(new Range1D(te, ts));
            pl = GetPolyline(inLinearTolerance, inAngularTolerance, inEval, te, ts);
          }
          finally {
            SetRangeRaw(new Range1D(ts, te));
          }
          pl?.Reverse();
          return pl;
        }
        return GetPolyline(inLinearTolerance, inAngularTolerance, inEval, ts, te);
      }
    }

    private PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval, double inTs, double inTe) {
      Point p0 = GetPoint(inTs);
      Point p1 = GetPoint(inTe);
      bool forceHull = p0.CoincidesWith(p1);
      double toler = Bs.Accuracy; // default tolerance for knots (parameters)
      double dt = inTe - inTs;
      // A closed, near-zero span collapses to a single midpoint.
      if (forceHull && (dt < toler)) {
        PolylineCurve pl = new PolylineCurve(1);
        double t = 0.5 * (inTs + inTe);
        pl.Add(GetPoint(t));
        return pl;
      }
      // Sampling breakpoints are the distinct knots clipped to [inTs, inTe], with the ends added
      // unless they are within the tolerance of a knot.
      BSpline tuti = new BSpline(Bs);
      tuti.Sort();
      tuti.RemoveMultiples();
      if (dt < toler) {
        toler = BSpline.KnotSeparation;
      }
      while ((tuti.Knots.Count > 0) && (tuti.Knots[0] < inTs)) {
        tuti.Knots.RemoveAt(0);
      }
      if ((tuti.Knots.Count > 0) && (tuti.Knots[0] > (inTs + toler))) {
        tuti.Knots.Insert(0, inTs);
      }
      while ((tuti.Knots.Count > 0) && (tuti.Knots.GetLast() > inTe)) {
        tuti.Knots.RemoveLast();
      }
      if ((tuti.Knots.Count > 0) && (tuti.Knots.GetLast() < (inTe - toler))) {
        tuti.Knots.Add(inTe);
      }
      // With no knots in range, a chord is used, or an empty polyline when the ends coincide.
      if (tuti.Knots.Count == 0) {
        PolylineCurve pl = new PolylineCurve(2);
        if (!forceHull) {
          pl.Add(p0);
          pl.Add(p1);
        }
        return pl;
      }
      return GetPolyline(inLinearTolerance, inAngularTolerance, tuti.Knots, Bs.Degree, inEval);
    }


    /// <summary>
    /// Gets the parameter at the indicated projected point.
    /// </summary>
    /// <param name="inPoint">The indicated projected point.</param>
    /// <returns>The parameter at the indicated projected point.</returns>
    public override double FindParameterOfProjection(Point inPoint) {
      // -- Default values --
      return FindParameterOfProjection(inPoint, true, true);
    }

    /// <summary>
    /// Gets the parameter at the indicated projected point.
    /// </summary>
    /// <param name="inPoint">The indicated projected point.</param>
    /// <param name="inFullLeft">if set to <c>true</c> the parameter can be outside of the left bound.</param>
    /// <param name="inFullRight">if set to <c>true</c> the parameter can be outside of the right bound.</param>
    /// <returns>The parameter at the indicated projected point.</returns>
    public double FindParameterOfProjection(Point inPoint, bool inFullLeft, bool inFullRight) {
      double t;
      FindParameterOfProjection(inPoint, inFullLeft, inFullRight, out t);
      return t;
    }

    /// <summary>
    /// Gets the projected point and its parameter for the indicated point.
    /// </summary>
    /// <param name="inRefPoint">The indicated point to project.</param>
    /// <param name="inFullLeft">if set to <c>true</c> the parameter can be outside of the left bound.</param>
    /// <param name="inFullRight">if set to <c>true</c> the parameter can be outside of the right bound.</param>
    /// <param name="outT">The parameter at the projected point.</param>
    /// <returns>The projected point.</returns>
    public Point FindParameterOfProjection(Point inRefPoint, bool inFullLeft, bool inFullRight, out double outT) {
      // -- Data --
      int deg = Bs.Degree;
      int nk = Bs.Knots.Count;
      int np = ctrlPointList.Count;
      // -- Parameters --
      Range1D fullRange;
      GetFullRange(out fullRange);
      double tMin = inFullLeft ? fullRange.Min : Range.Min;
      double tMax = inFullRight ? fullRange.Max : Range.Max;
      int ist = Bs.FindInterval(tMin);
      int ien = Bs.FindInterval(tMax);
      // When the periodic range reaches the last knot, the interval end is pushed by one period so
      // the scan covers the wrap.
      if (Bs.IsPeriodic && tMax >= Bs.Knots.GetLast()) {
        ien += nk - 1;
      }
      outT = tMin;
      Point p = GetPoint(tMin);
      double toler = inRefPoint.GetSqrDistance(p);
      double ts, te;
      ts = te = tMin;
      // A coarse pass over the span midpoints and ends gives an initial best distance for the
      // Newton pass.
      for (int ii = ist; ii <= ien && te < tMax; ii++) {
        if (Bs.IsPeriodic) {
          // Periodic knot indices wrap over nk-1 spans, and a wrapped end is shifted by one period
          // to stay ahead of ts.
          te = Bs.Knots[(ii + 1) % (nk - 1)];
          if (te < ts) {
            te += fullRange.Span;
          }
        }
        else {
          te = Bs.Knots[ii + 1];
        }
        if (te > tMax) {
          te = tMax;
        }
        if (ts != te) {
          double u = 0.5 * (ts + te);
          Point q = GetPoint(u);
          double d2 = inRefPoint.GetSqrDistance(q);
          if (d2 < toler) {
            outT = u;
            toler = d2;
            p = q;
            if (toler < 1e-18) {
              return p;
            }
          }
          q = GetPoint(te);
          d2 = inRefPoint.GetSqrDistance(q);
          if (d2 < toler) {
            outT = te;
            toler = d2;
            p = q;
            if (toler < 1e-18) {
              return p;
            }
          }
        }
        ts = te;
      }
      Newton newt = new Newton(this);
      ts = tMin;
      te = ts;
      for (int ii = ist; ii <= ien && te < tMax; ii++) {
        double ta;
        if (Bs.IsPeriodic) {
          te = Bs.Knots[(ii + 1) % (nk - 1)];
          if (te < ts) {
            te += fullRange.Span;
          }
        }
        else {
          te = Bs.Knots[ii + 1];
        }
        if (te > tMax) {
          te = tMax;
        }
        if (ts != te) {
          Point a = GetPoint(ts);
          Point b = GetPoint(te);
          Point middle = 0.5 * (a + b);
          double toll1 = inRefPoint.GetSqrDistance(middle);
          int F = Bs.GetFirstNZ(ii);
          int i = 0;
          double toll = 0.0;
          while (i <= deg) {
            double dist = middle.GetSqrDistance(ctrlPointList[((F + i) % np)].Pt);
            if (dist > toll) {
              toll = dist;
            }
            i = i + 1;
          }
          // Skips spans whose control hull cannot contain a closer point. The second test compares
          // the squared-distance radii in the triangle-inequality form.
          if (!(toll1 > (toll + toler)) ||
              !((toll1 * toll1) + (toll * toll) + (toler * toler) > (2.0 * ((toll1 * toler) + (toll1 * toll) + (toll * toler))))) {
            ta = ts;
            i = 1;
            while (i <= deg) {
              // Each candidate span is split into Degree sub-ranges, and Newton is run from each
              // centre.
              double t1 = (((deg - i) * ts) + (i * te)) / deg;
              Range1D r1d = new Range1D(ta, t1);
              double tm = r1d.Center;
              Point q = newt.NewtonFind(inRefPoint, r1d, ref tm);
              double d2 = inRefPoint.GetSqrDistance(q);
              if (d2 < toler) {
                toler = d2;
                outT = tm;
                p = q;
              }
              ta = t1;
              i = i + 1;
            }
          }
        }
        ts = te;
      }
      return p;
    }


    #endregion


    #region Operations (methods that modify the curve)

    /// <summary>
    /// Computes an exact copy of the current instance, in the given range.
    /// </summary>
    /// <param name="inRange">The given range.</param>
    /// <returns></returns>
    public override Curve MakeBasicCopy(Range1D inRange) {
      return new BSplineCurve(this, inRange);
    }

    /// <summary>
    /// Reverses the orientation of the current instance.
    /// </summary>
    public override void ReverseOrientation(bool inManageUndoRedo) {
      Reverse();
    }

    /// <summary>
    /// Reverses the orientation of the current instance.
    /// </summary>
    public override void ReverseOrientationRaw() {
      ReverseRaw();
    }

    /// <summary>
    /// Reverses the orientation of the current instance.
    /// </summary>
    public override void ReverseDirection(bool inManageUndoRedo) {
      double knotSum = Bs.Knots[0] + Bs.Knots.GetLast();
      ReverseOrientation(inManageUndoRedo);
      // The range is mirrored so that it follows the reversed knots.
      if (IsFullRangePeriodic()) {
        GetFullRange(out Range1D idleRange);
        if (!(Math.Abs(Range.Span).EqualsWithTolFast(Math.Abs(idleRange.Span)))) {
          SetRangeRaw(new Range1D(idleRange.Max - Range.Max, idleRange.Max - Range.Min));
        }
      }
      else {
        SetRangeRaw(new Range1D(knotSum - Range.Max, knotSum - Range.Min));
      }
    }

    /// <summary>
    /// Reverses the orientation of the current instance, and range accordingly.
    /// If the curve is periodic, the range max and min are reversed by respecting the range order.
    /// </summary>
    public override void ReverseDirectionRaw() {
      if (IsFullRangePeriodic()) {
        ReverseOrientationRaw();
        GetFullRange(out Range1D idleRange);
        if (!(Math.Abs(Range.Span).EqualsWithTolFast(Math.Abs(idleRange.Span)))) {
          // For a partial periodic range, the range is mirrored about the period end to match the
          // reversed knots.
          SetRangeRaw(new Range1D(idleRange.Max - Range.Max, idleRange.Max - Range.Min));
        }
      }
      else {
        // Non-periodic range ends are swapped, without reversing the control points.
        SetRangeRaw(new Range1D(Range.Max, Range.Min));
      }
    }


    /// <summary>
    /// Shifts the geometrical entity by a vector.
    /// </summary>
    /// <param name="inTranslation">The translation vector.</param>
    public void ShiftRaw(Vector inTranslation) {
      for (int i = 0; i < ctrlPointList.Count; i++) {
        ctrlPointList[i].ShiftRaw(inTranslation);
      }
    }

    #endregion

    #endregion


    #region IEquatable

    /// <summary>
    /// Determines whether the specified <see cref="BSplineCurve"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="BSplineCurve"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="BSplineCurve"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(BSplineCurve other) {
      if (other == null) {
        return false;
      }
      return Bs.Equals(other.Bs)
             && ctrlPointList.ListReferenceEquals(other.ctrlPointList)
             && CtrlWeightList.ListEqualsWithTol(other.CtrlWeightList)
             && base.Equals(other);
    }
    #endregion
  }
}
