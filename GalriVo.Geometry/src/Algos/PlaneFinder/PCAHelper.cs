/*
 * Fits a plane to a point set by principal component analysis. Callers set Mean first, pass points
 * to AddVertex, which sums products of their offsets from that mean, then call Solve before
 * reading Tangent, StandardDeviations or GetPlaneEquation. Solve turns the sums into a symmetric
 * 3×3 matrix; its eigenvectors, found by QR iteration, give two in-plane axes and the normal.
 */
namespace GalriVo.Geometry.Algos.PlaneFinder
{
  using GalriVo.Base.Geometry;

  class PCAHelper
  {
    /// <summary>
    /// Upper triangle of the symmetric scatter matrix; the sums are never divided by the point
    /// count.
    /// </summary>
    private float xx, xy, xz;
    private float yy, yz;
    private float zz;

    private VectorF mean;
    private VectorF normal, tangent, cotangent;

    private VectorF eigenValues;

    public PCAHelper()
    {
      xx = xy = xz = 0.0f;
      yy = yz = zz = 0.0f;
    }

    public VectorF Mean
    {
      set
      {
        mean = value;
      }
    }

    public VectorF Tangent
    {
      get
      {
        return tangent;
      }
    }

    /// <summary>
    /// Returns the eigenvalue estimates as FindEigenvectors left them on the iterated diagonal.
    /// </summary>
    public VectorF StandardDeviations
    {
      get
      {
        return eigenValues;
      }
    }

    /// <summary>
    /// Uses whatever mean is set at the time of the call, so changing Mean later leaves earlier
    /// sums taken about the old mean.
    /// </summary>
    public void AddVertex(PointF inVertex)
    {
      float dx = inVertex.X - mean.X;
      float dy = inVertex.Y - mean.Y;
      float dz = inVertex.Z - mean.Z;

      xx += dx * dx;
      xy += dx * dy;
      xz += dx * dz;

      yy += dy * dy;
      yz += dy * dz;

      zz += dz * dz;
    }

    public Plane GetPlaneEquation()
    {
      // d = -(n · mean), so the plane n · p + d = 0 passes through the mean.
      float result = -(normal * mean);
      return new Plane(normal, result);
    }

    public void Solve()
    {
      Matrix3x3F value = new Matrix3x3F(xx, xy, xz, xy, yy, yz, xz, yz, zz);

      FindEigenvectors(value);

      // A null third eigenvector is rebuilt as the normalised cross product of the other two. When
      // either of those is also null, the Z axis is used instead.
      if (normal.IsNull())
      {
        if (tangent.IsNull() || cotangent.IsNull())
        {
          normal = (VectorF)UnitVectorF.VZ;
        }
        else
        {
          normal = (VectorF)new UnitVectorF(tangent ^ cotangent);
        }
      }
    }

    private void FindEigenvectors(Matrix3x3F inMatrix)
    {
      Matrix3x3F mt, diagonal;
      inMatrix.MakeTridiagonal(out mt, out diagonal);
      Matrix3x3F eigenvectors = mt;

      // Fixed 32 QR iterations on the tridiagonal form, with no convergence test. Eigenvectors
      // accumulate in the eigenvectors matrix.
      const int num_iterations = 32;
      for (int i = 0; i < num_iterations; i++)
      {
        Matrix3x3F Q;
        diagonal.QRDecomposition(out mt, out Q);
        diagonal = Q * mt;
        eigenvectors *= mt;
      }

      // After the transpose, rows 1, 2 and 3 of the accumulated eigenvector matrix become tangent,
      // cotangent and normal, in the same order as the diagonal eigenvalue estimates.
      Matrix3x3F result = Matrix3x3F.Transpose(eigenvectors);

      tangent = new VectorF(result.M11, result.M12, result.M13);
      cotangent = new VectorF(result.M21, result.M22, result.M23);
      normal = new VectorF(result.M31, result.M32, result.M33);

      eigenValues.X = diagonal.M11;
      eigenValues.Y = diagonal.M22;
      eigenValues.Z = diagonal.M33;
    }
  }
}
