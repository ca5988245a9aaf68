/*
 * Holds a plane as a unit normal and an offset, so that points p with normal · p + distance = 0
 * lie on it. It measures the unsigned distance from a point to that plane.
 */
namespace GalriVo.Geometry.Algos.PlaneFinder
{
  using Base.Geometry;
  using Base.Extensions;
  using System;
  using System.Runtime.CompilerServices;

  class Plane
  {
    /// <summary>
    /// Default construtor.
    /// </summary>
    public Plane()
    {
      this.distance = 0.0f;
      this.normal = UnitVectorF.VX;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public Plane(UnitVectorF inNormal, float inDistance)
    {
      this.distance = inDistance;
      this.normal = inNormal;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public Plane(VectorF inNormal, float inDistance)
    {
      this.distance = inDistance;
      this.normal = new UnitVectorF(inNormal);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float GetDistanceToPoint(PointF inPoint)
    {
      // Dots the point's offset from P0 with the normal and adds distance. For example, normal
      // (0,0,1), distance -2 and a point with z = 3 give |3 - 2| = 1.
      var res = (PointF.P0 | inPoint) * this.normal;
      return System.Math.Abs(res + this.distance);
    }

    public float distance;

    public UnitVectorF normal;
  }
}
