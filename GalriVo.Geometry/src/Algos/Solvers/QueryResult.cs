using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos.Solvers
{
  /// <summary>
  /// This structure encapsulates the query result.
  /// </summary>
  internal struct QueryResult
  {
    public bool QueryIsSuccessful;
    /// <summary>
    /// Squared distance between the two boxes. Take the square root for the actual distance.
    /// </summary>
    public double SqrDistance;
    /// <summary>
    /// Box-local parameters of the closest point, one array for each box.
    /// </summary>
    public double[] ParameterBox0;
    public double[] ParameterBox1;
    /// <summary>
    /// The first element of this tuple is the parameter of the closest 
    /// point on this line; the second element is the parameter of the 
    /// closest point on the other line.
    /// </summary>
    public Point ClosestPointBox0;
    public Point ClosestPointBox1;
    /// <summary>
    /// The numbers of iterations required by the LCP solver.
    /// </summary>
    public int NumLCPIterations;
  }
}
