/*
 * Fits a cylinder to a 3D point cloud. The chosen constructor fixes the mode: a search over axis
 * directions on a hemisphere, a covariance eigenvector index, or a given axis that is normalized;
 * passing fitPoints false selects a mesh mode that this Execute rejects. Execute first calls
 * Preprocess, which centers the points on their mean and fills the shared moment arrays mMu, mF0,
 * mF1 and mF2; in hemisphere mode with zero threads, ComputeSingleThreaded then scores sampled
 * directions and keeps the lowest. Execute finally adds the mean back, projects the points onto
 * the axis to center it and measure the height, and builds a CylindricalSurface.
 */
using System;
using System.Collections.Generic;
using GalriVo.Geometry.Surfaces;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos.Fitting
{
  public sealed class ApprCylinder3
  {
    #region Forward declarations.

    /// <summary>
    /// Result holder: an axis with origin and unit direction, a radius, and the extent of the
    /// points along the axis.
    /// </summary>
    class Cylinder
    {
      //THE cylinder.
      public Axis axis;
      public double radius;
      public double height;

      public Cylinder() { }
    }

    /// <summary>
    /// Fit mode, set once by the constructor and checked by Execute.
    /// </summary>
    enum ConstructorType
    {
        FIT_BY_HEMISPHERE_SEARCH = 0,
        FIT_USING_COVARIANCE_EIGENVECTOR = 1,
        FIT_USING_SPECIFIED_AXIS = 2,
        FIT_TO_MESH
    }
    #endregion

    #region Attributes.
    private ConstructorType mConstructorType; 
    private int mNumThreads;
    private int mNumThetaSamples;
    private int mNumPhiSamples;
    /// <summary>
    /// Which covariance eigenvector to use; Execute asserts it is below 3.
    /// </summary>
    private int mEigenIndex;
    private Vector mCylinderAxis;
    #endregion

    #region Lists.
    /// <summary>
    /// Input points minus their mean, rebuilt by each Preprocess call.
    /// </summary>
    private List<Point> mX;
    #endregion

    #region Arrays.
    /// <summary>
    /// Mean over the centered points of their six quadratic products xx, 2xy, 2xz, yy, 2yz, zz.
    /// </summary>
    private double[] mMu;
    /// <summary>
    /// Average of X times X transposed over the centered points; a symmetric 3x3 matrix.
    /// </summary>
    private double[,] mF0;
    /// <summary>
    /// Average outer product of each centered point with its mean-removed product vector, 3x6.
    /// </summary>
    private double[,] mF1;
    /// <summary>
    /// Average outer product of the mean-removed product vectors, 6x6.
    /// </summary>
    private double[,] mF2;
    #endregion

    #region Constructors.
    /// <summary>
    /// numThetaSamples and numPhiSamples set the grid that ComputeSingleThreaded walks, and Execute
    /// asserts both are positive; with fitPoints false the mode becomes FIT_TO_MESH, which Execute
    /// asserts against.
    /// </summary>
    public ApprCylinder3(int numThreads, int numThetaSamples, int numPhiSamples, bool fitPoints = true)
    {
      mConstructorType = fitPoints ? ConstructorType.FIT_BY_HEMISPHERE_SEARCH : ConstructorType.FIT_TO_MESH;
      mNumThreads = numThreads;
      mNumThetaSamples = numThetaSamples;
      mNumPhiSamples = numPhiSamples;
      mEigenIndex = 0;
      mCylinderAxis = Vector.V0;
      mX = null;
      mMu = new double[6];
      mF0 = new double[3, 3];
      mF1 = new double[3, 6];
      mF2 = new double[6, 6];
    }

    public ApprCylinder3(int eigenIndex)
    {
      mConstructorType = ConstructorType.FIT_USING_COVARIANCE_EIGENVECTOR;
      mNumThreads = 0;
      mNumThetaSamples = 0;
      mNumPhiSamples = 0;
      mEigenIndex = eigenIndex;
      mCylinderAxis = Vector.V0;
      mX = null;
      mMu = new double[6];
      mF0 = new double[3, 3];
      mF1 = new double[3, 6];
      mF2 = new double[6, 6];
    }

    public ApprCylinder3(Vector cylinderAxis)
    {
      mConstructorType = ConstructorType.FIT_USING_SPECIFIED_AXIS;
      mNumThreads = 0;
      mNumThetaSamples = 0;
      mNumPhiSamples = 0;
      mEigenIndex = 0;
      mCylinderAxis = cylinderAxis;
      mX = null;
      mMu = new double[6];
      mF0 = new double[3, 3];
      mF1 = new double[3, 6];
      mF2 = new double[6, 6];
      // The axis is normalized after being stored; Execute asserts it is not the null vector.
      mCylinderAxis.MakeUnit();
    }
    #endregion

    #region Exec.
    public double Execute(int numPoints, List<Point> points, out CylindricalSurface outCylindricalSurface)
    {
      LogHelper.Assert(mConstructorType != ConstructorType.FIT_TO_MESH, "ApprCylinder3", "Call Execute(numPoints, points, triangles, cylinder) for fitting to a mesh.");
      // numPoints, not points.Count, bounds every loop below, so points must hold at least that
      // many entries.
      LogHelper.Assert(numPoints >= 6 && points != null, "ApprCylinder3", "Fitting requires at least 6 points.");
      var cylinder = new Cylinder();
      cylinder.axis.Po = Point.P0;
      cylinder.axis.Vx = UnitVector.NULL;
      cylinder.radius = 0;
      cylinder.height = 0;
      Point average = Point.P0;
      // Must run before any scoring, since the search reads the moments this fills.
      Preprocess(numPoints, points, out average);
      Point p = Point.P0;
      Vector v = Vector.V0;
      double ra = 0;
      double error = 0;
      if (mConstructorType == ConstructorType.FIT_BY_HEMISPHERE_SEARCH)
      {
        LogHelper.Assert((mNumThetaSamples > 0 && mNumPhiSamples > 0), "ApprCylinder3", "The number of theta and psi samples must be positive.");
        if (mNumThreads == 0)
        {
          error = ComputeSingleThreaded(ref p, ref v, ref ra);
        }
      }
      else
      {
        if (mConstructorType == ConstructorType.FIT_USING_COVARIANCE_EIGENVECTOR)
        {
          LogHelper.Assert((mEigenIndex < 3), "ApprCylinder3", "Eigenvector index is out of range.");
        }
        else
        {
          LogHelper.Assert(!mCylinderAxis.IsNull(), "ApprCylinder3", "The cylinder axis must be nonzero.");
        }
      }
      // The search works in centered coordinates, so the mean is added back to place the axis
      // among the input points; ra is a squared radius, hence the square root.
      cylinder.axis.Po = p + average;
      cylinder.axis.Vx = (UnitVector)v;
      cylinder.radius = Math.Sqrt(ra);

      // Project the points on the axis to get the extent of the cylinder.
      double tmin = 0;
      double tmax = 0;
      // t is each input point's signed distance along the axis from the provisional origin.
      // Example: t values -1 and 3 give center 1 and height 4, and the origin moves 1 unit along
      // the axis to the middle of that extent.
      for (int i = 0; i < numPoints; ++i)
      {
        double t = Dot(cylinder.axis.Vx, points[i] - cylinder.axis.Po);
        tmin = Math.Min(t, tmin);
        tmax = Math.Max(t, tmax);
      }
      double center = 0.5 * (tmin + tmax);
      cylinder.axis.Po += center * cylinder.axis.Vx;
      cylinder.height = tmax - tmin;

      // The surface frame sits at the centered axis origin with the axis as its direction.
      outCylindricalSurface = new CylindricalSurface(false, new BasicFrameRef(new Frame(cylinder.axis.Po, cylinder.axis.Vx)), cylinder.radius);
      return error;
    }
    #endregion

    #region Methods.
    /// <summary>
    /// Dot product of a unit vector with a point's three coordinates, the point read as an offset
    /// vector.
    /// </summary>
    private double Dot(UnitVector v0, Point v1)
    {
      double result = v0[0] * v1[0];
      for (int i = 1; i < 3; ++i)
      {
        result += v0[i] * v1[i];
      }
      return result;
    }

    double G(ref Vector W, ref Point PC, ref double rsqr)
    {
      double[,] identity = CreateMatrix33Identity();
      SubstractMatrix33OuterProduct(identity, W, W);
      var smat = CreateMatrix33(0.0, -W[2], W[1], W[2], 0.0, -W[0], -W[1], W[0], 0.0);
      double[,] projSymSym = MultiplyMatrix33(MultiplyMatrix33(identity, mF0), identity);
      return 0.0;
    }

    /// <summary>
    /// Sum of the diagonal of a 3x3 matrix.
    /// </summary>
    double TraceMatrix33(double[,] mat)
    {
      return mat[0, 0] + mat[1, 1] + mat[2, 2];
    }

/// <summary>
/// Returns a new 3x3 matrix A·B, entry (r, c) summing row r of A times column c of B; neither input
/// is changed.
/// </summary>
static double[,] MultiplyMatrix33(double[,] A, double[,] B)
{
      double[,] result = new double[3, 3];

      for (int r = 0; r < 3; r++)
      {
        for (int c = 0; c < 3; c++)
        {
          result[r, c] = 0;

          for (int i = 0; i < 3; i++)
          {
            result[r, c] += A[r, i] * B[i, c];
          }
        }
      }

      return result;
    }

    /// <summary>
    /// A new array on each call, so callers may change it in place.
    /// </summary>
    private static double[,] CreateMatrix33Identity()
    {
      double[,] result = new double[3, 3];

      for (int r = 0; r < 3; ++r)
      {
        for (int c = 0; c < 3; ++c)
        {
          result[r, c] = 0;
        }
      }

      result[0, 0] = 1;
      result[1, 1] = 1;
      result[2, 2] = 1;

      return result;

    }

    /// <summary>
    /// Fills a 3x3 matrix from nine values in row-major order.
    /// </summary>
    private static double[,] CreateMatrix33(
      double v00, double v01, double v02,
      double v10, double v11, double v12,
      double v20, double v21, double v22
      )
    {
      double[,] result = new double[3, 3];

      result[0, 0] = v00;
      result[0, 1] = v01;
      result[0, 2] = v02;
      result[1, 0] = v10;
      result[1, 1] = v11;
      result[1, 2] = v12;
      result[2, 0] = v20;
      result[2, 1] = v21;
      result[2, 2] = v22;

      return result;
    }

    /// <summary>
    /// Subtracts U·Vᵀ from mat in place; applied to an identity with U equal to V and of unit
    /// length, it leaves the projection onto the plane perpendicular to U.
    /// </summary>
    private static void SubstractMatrix33OuterProduct(double[,] mat, Vector U, Vector V)
    {
      for (int r = 0; r < 3; ++r)
      {
        for (int c = 0; c < 3; ++c)
        {
          mat[r, c] -= U[r] * V[c];
        }
      }
    }

    #endregion

    #region Computation.

    /// <summary>
    /// Scans axis directions over the upper hemisphere: phi runs from one step up to pi/2 and theta
    /// over a full turn, with +Z scored first as the starting best. Example: 4 theta and 2 phi
    /// samples give steps of pi/2 and pi/4, so 8 directions beyond +Z. A direction wins only with a
    /// strictly lower score, so ties keep the earlier one; the best direction, center and squared
    /// radius return through the ref arguments, and the lowest score is the result.
    /// </summary>
    private double ComputeSingleThreaded(ref Point minPC, ref Vector minW, ref double minRSqr)
    {

      double currW = (2.0 * Math.PI) / mNumThetaSamples;
      double currPhi = (0.5 * Math.PI) / mNumPhiSamples;
      minW = new Vector(0.0, 0.0, 1.0);
      double minG = G(ref minW, ref minPC, ref minRSqr);
      for (int i = 1; i <= mNumPhiSamples; ++i)
      {
        double phi = currPhi * i;
        double cs0 = Math.Cos(phi);
        double sn0 = Math.Sin(phi);
        for (int j = 0; j < mNumThetaSamples; ++j)
        {
          double theta = currW * j;
          double cs1 = Math.Cos(theta);
          double sn1 = Math.Sin(theta);
          // Unit vector from spherical angles, phi measured from +Z and theta around it.
          var W = new Vector(cs1 * sn0, sn1 * sn0, cs0);
          var PC = Point.P0;
          double rsqr = 0.0;
          double g = G(ref W, ref PC, ref rsqr);

          if (g < minG)
          {
            minG = g;
            minRSqr = rsqr;
            minW = W;
            minPC = PC;
          }
        }
      }
      return minG;
    }

    /// <summary>
    /// Computes the mean, stores the centered points in mX, then accumulates the moments. Example:
    /// the centered point (1, 2, 0) has products 1, 2, 0, 4, 0, 0 and adds 1, 4, 0, 4, 0, 0 to mMu,
    /// its cross terms doubled; x below doubles them the same way so it lines up with mMu.
    /// </summary>
    private void Preprocess(int numPoints, List<Point> points, out Point average)
    {
      mX = new List<Point>(numPoints);
      double inum = numPoints;
      average = Point.P0;

      for (int i = 0; i < numPoints; ++i)
      {
        average += points[i];
      }
      average /= inum;

      for (int j = 0; j < numPoints; ++j)
      {
        mX.Add(points[j] - average);
      }

      var fAverage = new List<double[]>(mX.Count);
      for (int i = 0; i < mX.Count; i++) { fAverage.Add(new double[6]); }
      // Reallocated so that a repeated Execute does not add onto the previous sums.
      mMu = new double[6];

      for (int j = 0; j < mX.Count; j++)
      {
        // x-axis coefficients
        fAverage[j][0] = mX[j][0] * mX[j][0];
        fAverage[j][1] = mX[j][0] * mX[j][1];
        fAverage[j][2] = mX[j][0] * mX[j][2];

        // y-axis coefficients
        fAverage[j][3] = mX[j][1] * mX[j][1];
        fAverage[j][4] = mX[j][1] * mX[j][2];

        // z-axis coefficients
        fAverage[j][5] = mX[j][2] * mX[j][2];

        mMu[0] += fAverage[j][0];
        mMu[1] += 2 * fAverage[j][1];
        mMu[2] += 2 * fAverage[j][2];
        mMu[3] += fAverage[j][3];
        mMu[4] += 2 * fAverage[j][4];
        mMu[5] += fAverage[j][5];
      }

      for (int i = 0; i < 6; ++i) { mMu[i] /= inum; }
      // The loop below only adds into these arrays, so they are cleared first.
      MakeZeromF0();
      MakeZeromF1();
      MakeZeromF2();

      var x = new double[6];

      for (int i = 0; i < mX.Count; i++)
      {
        x[0] = fAverage[i][0] - mMu[0];
        x[1] = 2 * fAverage[i][1] - mMu[1];
        x[2] = 2 * fAverage[i][2] - mMu[2];
        x[3] = fAverage[i][3] - mMu[3];
        x[4] = 2 * fAverage[i][4] - mMu[4];
        x[5] = fAverage[i][5] - mMu[5];

        // Compute F0.
        mF0[0, 0] += fAverage[i][0];
        mF0[0, 1] += fAverage[i][1];
        mF0[0, 2] += fAverage[i][2];
        mF0[1, 1] += fAverage[i][3];
        mF0[1, 2] += fAverage[i][4];
        mF0[2, 2] += fAverage[i][5];

        // Compute F1.
        AddmF1OuterProduct(mX[i], x);

        // Compute F2.
        AddmF2OuterProduct(x, x);

      }

      // The loop filled only the upper triangle of mF0; after dividing, it is mirrored into the
      // lower one to make the matrix symmetric.
      DivmF0(inum);
      mF0[1, 0] = mF0[0, 1];
      mF0[2, 0] = mF0[0, 2];
      mF0[2, 1] = mF0[1, 2];

      DivmF1(inum);
      DivmF2(inum);
    }

    /// <summary>
    /// Adds the 3x6 outer product U·Vᵀ into mF1.
    /// </summary>
    void AddmF1OuterProduct(Point U, double[] V)
    {
      for (int i = 0; i < 3; ++i)
      {
        for (int j = 0; j < 6; ++j)
        {
          mF1[i, j] += U[i] * V[j];
        }
      }
    }

    /// <summary>
    /// Adds the 6x6 outer product U·Vᵀ into mF2.
    /// </summary>
    void AddmF2OuterProduct(double[] U, double[] V)
    {
      for (int r = 0; r < 6; ++r)
      {
        for (int c = 0; c < 6; ++c)
        {
          mF2[r, c] += U[r] * V[c];
        }
      }
    }

    /// <summary>
    /// Multiplies by 1/val; a zero val zeroes the matrix instead of filling it with infinities or
    /// NaN. DivmF1 and DivmF2 behave the same for their arrays.
    /// </summary>
    void DivmF0(double val)
    {
      if (val != 0.0)
      {
        double invVal = 1.0 / val;
        for (int i = 0; i < 3; i++)
        {
          for (int j = 0; j < 3; j++)
          { mF0[i, j] = mF0[i, j] * invVal; }
        }
      }
      else
      {
        for (int i = 0; i < 3; i++)
        {
          for (int j = 0; j < 3; j++) { mF0[i, j] = 0.0; }
        }
      }
    }

    void DivmF1(double val)
    {
      if (val != 0.0)
      {
        double invVal = 1.0 / val;
        for (int i = 0; i < 3; i++)
        {
          for (int j = 0; j < 6; j++) { mF1[i, j] = mF1[i, j] * invVal; }
        }
      }
      else
      {
        for (int i = 0; i < 3; i++)
        {
          for (int j = 0; j < 6; j++) { mF1[i, j] = 0.0; }
        }
      }
    }

    void DivmF2(double val)
    {
      if (val != 0.0)
      {
        var invVal = 1.0 / val;
        for (int i = 0; i < 6; i++)
        {
          for (int j = 0; j < 6; j++) { mF2[i, j] = mF2[i, j] * invVal; }
        }
      }
      else
      {
        for (int i = 0; i < 6; i++)
        {
          for (int j = 0; j < 6; j++) { mF2[i, j] = 0.0; }
        }
      }

    }

    /// <summary>
    /// Preprocess calls these three before accumulating, so each run starts from zero.
    /// </summary>
    private void MakeZeromF0()
    {
      for (int i = 0; i < 3; i++)
      {
        for (int j = 0; j < 3; j++) { mF0[i, j] = 0.0; }
      }
    }

    private void MakeZeromF1()
    {
      for (int i = 0; i < 3; i++)
      {
        for (int j = 0; j < 6; j++) { mF1[i, j] = 0.0; }
      }
    }

    private void MakeZeromF2()
    {
      for (int i = 0; i < 6; i++)
      {
        for (int j = 0; j < 6; j++) { mF2[i, j] = 0.0; }
      }
    }
    #endregion
  }
}
