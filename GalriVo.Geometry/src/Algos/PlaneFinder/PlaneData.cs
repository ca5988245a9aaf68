/*
 * Accumulates one planar region. It keeps the seed normal and start vertex it was created with, a
 * running sum and count of member points for the mean, the member vertex indices, and their
 * bounding box in a frame aligned with the fitted plane. SetPlaneEquationData must run before
 * AddVertexAndUpdateBounds, because each point is rotated into a frame built from the stored
 * equation and tangent. ResetCountAndSum clears only the sum and count, leaving the bounds and
 * indices as they are.
 */
using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.PlaneFinder
{
  using GalriVo.Base.Geometry;

  class PlaneData
  {
    public HashSet<int> VertexIndices { get; set; }

    public static int INVALID_PLANE = -1;

    private int planeId;
    private int startVertex;
    /// <summary>
    /// Seed normal; SetPlaneEquationData turns the fitted normal to face the same side.
    /// </summary>
    private VectorF normal;
    /// <summary>
    /// Bounds start at the opposite extremes, so the first vertex added sets both.
    /// </summary>
    private VectorF m_min = new VectorF(float.MaxValue, float.MaxValue, float.MaxValue);
    private VectorF m_max = new VectorF(float.MinValue, float.MinValue, float.MinValue);
    private int vertexCount;
    private VectorF sum;
    private Plane equation;
    private VectorF tangent;
    /// <summary>
    /// Index of the vertex that most recently reached the maximum X in the plane frame.
    /// </summary>
    private int extremeVertIndex;
    private bool isGravityAligned;
    private bool ignore;

    private PlaneData()
    {
      this.planeId = INVALID_PLANE;
      sum = VectorF.V0;
      vertexCount = 0;
      ignore = false;
      isGravityAligned = false;
      extremeVertIndex = 0;
      startVertex = 0;
      VertexIndices = null;
    }

    /// <summary>
    /// Fields not set here keep their initialisers or defaults: count 0, flags false, bounds at the
    /// extremes, and VertexIndices null until the first AddVertexAndUpdateBounds.
    /// </summary>
    public PlaneData(int inPlaneId, int inStartIndex, VectorF inNormal)
    {
      this.normal = inNormal;
      this.startVertex = inStartIndex;
      this.planeId = inPlaneId;
      VertexIndices = null;
    }

    public int PlaneId
    {
      get
      {
        return this.planeId;
      }
    }

    public bool IsGravityAligned
    {
      get
      {
        return this.isGravityAligned;
      }

      set
      {
        isGravityAligned = value;
      }
    }

    public void IgnorePlane()
    {
      this.ignore = true;
    }

    public bool ShouldIgnorePlane
    {
      get
      {
        return ignore;
      }
    }

    public int VertexCount
    {
      get
      {
        return this.vertexCount;
      }
    }

    public int StartVertexIndex
    {
      get
      {
        return startVertex;
      }
    }

    public void ResetCountAndSum()
    {
      this.sum = VectorF.V0;
      this.vertexCount = 0;
    }

    public void AddVertex(PointF inVertex)
    {
      this.sum.X += inVertex.X;
      this.sum.Y += inVertex.Y;
      this.sum.Z += inVertex.Z;
      this.vertexCount++;
    }

    /// <summary>
    /// Orders regions by member count. Because &gt; is the negation of &lt;, equal counts make both
    /// a &gt; b and b &gt; a true.
    /// </summary>
    public static bool operator <(PlaneData inPlane1, PlaneData inPlane2)
    {
      return (inPlane1.vertexCount < inPlane2.vertexCount);
    }

    public static bool operator >(PlaneData inPlane1, PlaneData inPlane2)
    {
      return !(inPlane1 < inPlane2);
    }

    public VectorF GetMean()
    {
      // An empty region returns the zero vector instead of dividing by zero.
      if (this.vertexCount == 0)
        return VectorF.V0;

      return new VectorF(this.sum.X / this.vertexCount,
                         this.sum.Y / this.vertexCount,
                         this.sum.Z / this.vertexCount);
    }

    public void AddVertexAndUpdateBounds(PointF vertex, int vertIndex)
    {
      this.AddVertex(vertex);
      // The rotation is rebuilt on every call from the stored equation and tangent.
      Matrix4x4F rotation = this.GetMeshToPlaneRotation();

      PointF rotated = vertex;
      rotated.Transform(rotation);

      m_min.X = System.Math.Min(m_min.X, rotated.X);
      m_min.Y = System.Math.Min(m_min.Y, rotated.Y);
      m_min.Z = System.Math.Min(m_min.Z, rotated.Z);

      m_max.X = System.Math.Max(m_max.X, rotated.X);
      m_max.Y = System.Math.Max(m_max.Y, rotated.Y);
      m_max.Z = System.Math.Max(m_max.Z, rotated.Z);

      // Ties count: a later vertex with the same maximum X replaces the stored index.
      if (m_max.X == rotated.X)
      {
        this.extremeVertIndex = vertIndex;
      }

      // The set is created on first use. A repeated index is ignored by the set, though AddVertex
      // above has still added it to the sum and count.
      if (VertexIndices == null)
      {
        VertexIndices = new HashSet<int> { vertIndex };
        return;
      }

      VertexIndices.Add(vertIndex);
    }

    /// <summary>
    /// Stores the fitted equation and tangent. When the fitted normal points away from the seed
    /// normal (negative dot product), it flips both the normal and the distance, which keeps the
    /// same plane but faces the seed's side. The flip changes the Plane object the caller passed
    /// in.
    /// </summary>
    public void SetPlaneEquationData(Plane equation, VectorF tangent)
    {
      this.equation = equation;
      this.tangent = tangent;

      var planeNormal = (VectorF)(this.equation.normal);
      float dp = (planeNormal.X * normal.X) + (planeNormal.Y * normal.Y) + (planeNormal.Z * normal.Z);

      if (dp < 0.0f)
      {
        this.equation.normal.Reverse();
        this.equation.distance *= -1.0f;
      }
    }

    public void GetPlaneEquationData(out Plane equation, out VectorF tangent)
    {
      equation = this.equation;
      tangent = this.tangent;
    }

    /// <summary>
    /// Rows are cotangent = tangent × (−n), tangent, and −n. With a unit tangent perpendicular to
    /// n, the rows are orthonormal, so the transpose in GetMeshToPlaneRotation is the inverse.
    /// </summary>
    private Matrix4x4F GetPlaneToMeshRotation()
    {
      Matrix4x4F result = Matrix4x4F.Identity;

      VectorF normal = (VectorF)(-equation.normal);
      VectorF cotangent = this.tangent ^ normal;

      result.M11 = cotangent.X;
      result.M12 = cotangent.Y;
      result.M13 = cotangent.Z;

      result.M21 = this.tangent.X;
      result.M22 = this.tangent.Y;
      result.M23 = this.tangent.Z;

      result.M31 = -(equation.normal.X);
      result.M32 = -(equation.normal.Y);
      result.M33 = -(equation.normal.Z);

      return result;
    }

    private Matrix4x4F GetMeshToPlaneRotation()
    {
      return Matrix4x4F.Transpose(GetPlaneToMeshRotation());
    }
  }
}
