using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos.Solvers
{
  /// <summary>
  /// Distance between closest points of two oriented boxes. Both boxes are convex, so projecting a point alternately
  /// on one box and on the other converges to a pair of closest points (to a common point when they intersect).
  /// </summary>
  internal sealed class DCPQuery
  {
    /// <summary>
    /// Maximum number of alternate projections.
    /// </summary>
    private const int MaxIterations = 1000;

    /// <summary>
    /// The projections stop once both points move less than this squared distance.
    /// </summary>
    private const double SqrConvergence = 1e-24;

    /// <summary>
    /// Finds the closest points of the two boxes.
    /// </summary>
    public QueryResult Solve(OrientedBox3D inBox0, OrientedBox3D inBox1)
    {
      var result = new QueryResult();
      result.ParameterBox0 = new double[3];
      result.ParameterBox1 = new double[3];

      Point p0 = Project(inBox0, inBox1.Frame.Po, result.ParameterBox0);
      Point p1 = Project(inBox1, p0, result.ParameterBox1);
      int iteration = 1;
      while (iteration < MaxIterations)
      {
        Point next0 = Project(inBox0, p1, result.ParameterBox0);
        Point next1 = Project(inBox1, next0, result.ParameterBox1);
        iteration++;
        bool converged = next0.GetSqrDistance(p0) < SqrConvergence && next1.GetSqrDistance(p1) < SqrConvergence;
        p0 = next0;
        p1 = next1;
        if (converged)
          break;
      }

      result.ClosestPointBox0 = p0;
      result.ClosestPointBox1 = p1;
      result.SqrDistance = p0.GetSqrDistance(p1);
      result.NumLCPIterations = iteration;
      result.QueryIsSuccessful = true;
      return result;
    }

    /// <summary>
    /// Projects the point on the box: its coordinates in the box frame are clamped to the semi-spans.
    /// </summary>
    private static Point Project(OrientedBox3D inBox, Point inPoint, double[] outParameters)
    {
      Point local = inBox.Frame.ToRelative(inPoint);
      outParameters[0] = Clamp(local.X, inBox.XSemiSpan);
      outParameters[1] = Clamp(local.Y, inBox.YSemiSpan);
      outParameters[2] = Clamp(local.Z, inBox.ZSemiSpan);
      return inBox.Frame.ToAbsolute(new Point(outParameters[0], outParameters[1], outParameters[2]));
    }

    private static double Clamp(double inValue, double inSemiSpan)
    {
      if (inValue < -inSemiSpan)
        return -inSemiSpan;
      if (inValue > inSemiSpan)
        return inSemiSpan;
      return inValue;
    }
  }
}
