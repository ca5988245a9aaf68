/*
 * Cuts closed 2D loops into angular sectors and collects each sector's pieces for triangulation.
 * Each loop point's U coordinate divided by Delta picks its sector. Split creates enough sectors
 * to cover 2π and sends every outer loop, then every inner loop, through SplitToSectors. It then
 * runs the Sector passes in a fixed order: clean curves, build main curves, link each sector to
 * the next (the last to the first), and compute triangles, with each pass finishing on every
 * sector before the next pass starts. The listing and counting methods read Sectors afterwards and
 * need Split to have built them.
 */
using System;
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;

namespace GalriVo.Geometry.Algos.Splitting
{
  using System.Collections.Generic;

  /// <summary>
  /// Representation of a mesh by slices.
  /// </summary>
  class SectorSplitting
  {
    #region Properties
    public List<Meshes.Makers.MeshMakerPointList> OuterLoops { get; private set; }
    public List<Meshes.Makers.MeshMakerPointList> InnerLoops { get; private set; }
    /// <summary>
    /// Angular width of each sector, in the same unit as U.
    /// </summary>
    public double Delta { get; private set; }
    public Sector[] Sectors { get; private set; }
    public bool DebugCurves { get; set; }
    #endregion

    /// <summary>
    /// Direction of an edge along U: Trigo when U increases, AntiTrigo when it decreases, and
    /// Static when U stays equal within tolerance or the edge touches the origin.
    /// </summary>
    public enum Orientation { Static = 0, Trigo = 1, AntiTrigo = -1 }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsWithTol(double x, double y)
    {
      var diff = x < y ? y - x : x - y;
      return diff < 1e-09;
    }

    public SectorSplitting(List<Meshes.Makers.MeshMakerPointList> inOuterLoops, List<Meshes.Makers.MeshMakerPointList> inInnerLoops, double inDelta)
    {
      OuterLoops = inOuterLoops;
      InnerLoops = inInnerLoops;
      Delta = inDelta;
      Sectors = null;
      DebugCurves = false;
    }

    public bool Split()
    {
      try
      {
        var numberOfLoops = OuterLoops.Count + InnerLoops.Count;

        double angle = 2.0 * Math.PI;
        // The sector count is 2π / Delta rounded up. Delta = 1.0 gives 6.28, so 6, then 7 because
        // 6 < 2π. A Delta above 2π gives 0 and fails.
        var n = (int)(angle / Delta);
        if (n == 0) return false;
        if (angle > n * Delta) n++;
        Sectors = new Sector[n];
        for (int i = 0; i < Sectors.Length; i++)
        {
          Sectors[i] = new Sector(i, numberOfLoops);
        }

        for (int i = 0; i < OuterLoops.Count; i++)
        {
          // A loop that cannot be split aborts the whole split with false, and the sectors already
          // filled stay in Sectors.
          if (!SplitToSectors(Sectors, OuterLoops[i], i, true, Delta)) return false;
        }
        for (int i = 0; i < InnerLoops.Count; i++)
        {
          if (!SplitToSectors(Sectors, InnerLoops[i], i, false, Delta)) return false;
        }

        for (int i = 0; i < Sectors.Length; i++) Sectors[i].CleanCurves(this);
        for (int i = 0; i < Sectors.Length; i++) Sectors[i].CreateMainCurves(this);
        // Pairs each sector with its successor, wrapping the last one to sector 0. The two passes
        // above have already built the main curves of both sectors.
        for (int i = 0; i < Sectors.Length; i++)
        {
          var j = i + 1 == Sectors.Length ? 0 : i + 1;
          var sector1 = Sectors[i];
          var sector2 = Sectors[j];
          sector1.CreateAdjacentCurves(sector2, OuterLoops, InnerLoops);
        }

        for (int i = 0; i < Sectors.Length; i++)Sectors[i].ComputeTriangles(OuterLoops, InnerLoops);

        return true;
      }
      catch (Exception)
      {
        // Any exception thrown during splitting is reported as a plain false.
        return false;
      }
    }

    public List<Curves.PolylineCurve2D> ToPolylineList(bool inFilterCanNotBeClosed, bool inFilterTriangles)
    {
      // Curve counts are summed only to size the result; a total of zero returns null rather than
      // an empty list.
      var len = 0;
      for (int i = 0; i < Sectors.Length; i++) len += Sectors[i].CurvesCount();
      if (len == 0) return null;

      var result = new List<Curves.PolylineCurve2D>(len);

      for (int i = 0; i < Sectors.Length; i++)
      {
        var sector = Sectors[i].ToPolylineList(OuterLoops, InnerLoops, inFilterCanNotBeClosed, inFilterTriangles);
        if (sector != null) result.AddRange(sector);
      }

      return result;
    }

    public List<Algos.TriangleNet.Geometry.Polygon> ToPolygonList(bool inFilterCanNotBeClosed, bool inFilterTriangles)
    {
      var len = 0;
      for (int i = 0; i < Sectors.Length; i++) len += Sectors[i].CurvesCount();
      if (len == 0) return null;

      var result = new List<Algos.TriangleNet.Geometry.Polygon>(len);

      for (int i = 0; i < Sectors.Length; i++)
      {
        var sector = Sectors[i].ToPolygonList(OuterLoops, InnerLoops, inFilterCanNotBeClosed, inFilterTriangles);
        if (sector != null) result.AddRange(sector);
      }
      return result;
    }

    public int CountTriangles()
    {
      var r = 0;
      for (int i = 0; i < Sectors.Length; i++) r += Sectors[i].CountTriangles();
      return r;
    }

    /// <summary>
    /// Yields triangles lazily, sector by sector, in sector order.
    /// </summary>
    public IEnumerable<Meshes.Makers.MeshMakerTriangle> GetTriangles()
    {
      for (int i = 0; i < Sectors.Length; i++)
      {
        foreach (var t in Sectors[i].GetTriangles())
        {
          yield return t;
        }
      }
    }

    #region Splitting Algorithm
    /// <summary>
    /// Distributes one loop's edges over the sectors. The first pass covers every edge, including
    /// the closing edge from the last point back to the first, but adds nothing. It only leaves
    /// defaultOrientation and insectorId as the closing edge sets them, so the first edge of the
    /// second pass inherits the loop's preceding direction and sector. The second pass repeats the
    /// same classification and adds each edge to the sectors it touches. Returns false when an edge
    /// spans more than two sectors without touching the origin.
    /// </summary>
    private static bool SplitToSectors(Sector[] inSectors, Meshes.Makers.MeshMakerPointList inCurve,
                                       int inLoop, bool inOuter, double inDelta)
    {
      // A one-point loop is added to every sector as a point heading to the next sector.
      if (inCurve.Count == 1)
      {
        for (int j = 0; j < inSectors.Length; j++)
        {
          var s2 = j + 1 == inSectors.Length ? 0 : j + 1;
          inSectors[j].AddPointTo(inLoop, inOuter, 0, Orientation.Trigo, s2);
        }
        return true;
      }

      var lastSector = inSectors.Length - 1;
      var defaultOrientation = Orientation.Static;

      // Sector of the previous edge's first point, passed as the source sector for Static edges.
      var insectorId = -1;

      for (int i = 0; i < inCurve.Count; i++)
      {
        var i1 = i;
        var i2 = i + 1 == inCurve.Count ? 0 : i + 1;

        var dx1 = inCurve[i1].U;
        var dx2 = inCurve[i2].U;
        var dy1 = inCurve[i1].V;
        var dy2 = inCurve[i2].V;
        // left and right sectors
        var ss1 = (dx1 / inDelta).ToInt32();
        // ss1 and ss2 are the sectors of the edge's two points, clamped so a U at the top of the
        // range stays in the last sector.
        var ss2 = (dx2 / inDelta).ToInt32();
        if (ss1 > lastSector) ss1 = lastSector;
        if (ss2 > lastSector) ss2 = lastSector;

        // Tells whether a point lies on its sector's lower boundary U = ss * Delta, within
        // tolerance.
        var equalsx1 = EqualsWithTol(dx1, ss1 * inDelta);
        var equalsx2 = EqualsWithTol(dx2, ss2 * inDelta);

        var possibleOrientation = EqualsWithTol(dx1, dx2) ? Orientation.Static : (dx2 > dx1) ? Orientation.Trigo : Orientation.AntiTrigo;

        // A point whose U and V are near zero and which coincides with the 2D origin is treated as
        // belonging to every sector, and any edge touching it is forced to Static.
        var isPoint01ForStatic =
          dx1.EqualsWithTolFast(0d) && dy1.EqualsWithTolFast(0d) && inCurve[i1].Po2D.CoincidesWith(Base.Geometry.Point2D.P0);

        var isPoint02ForStatic =
          dx2.EqualsWithTolFast(0d) && dy2.EqualsWithTolFast(0d) && inCurve[i2].Po2D.CoincidesWith(Base.Geometry.Point2D.P0);

        if (isPoint01ForStatic || isPoint02ForStatic)
        {
          possibleOrientation = Orientation.Static;
        }

        // Flags a first point on the U = 0 boundary of sector 0 whose second point lies in the
        // sector before the last.
        var ss1EqualsLastSector_ss2Is0_Trigo =
          equalsx1 && ss1 == 0 && ss2 == lastSector - 1;

        var ss2EqualsLastSector_ss1Is0_AntiTrigo =
          equalsx2 && ss2 == 0 && ss1 == lastSector - 1;

        // Edges between sector 0 and the last sector, or flagged as above, cross the 0/2π seam.
        // Going from sector 0 into the high sectors means moving backward, so the edge is
        // AntiTrigo; the reverse is Trigo. With 7 sectors, sector 0 to sector 6, or U exactly 0 to
        // sector 5, gives AntiTrigo.
        if ((ss1 == 0 && ss2 == lastSector) | ss1EqualsLastSector_ss2Is0_Trigo)
        {
          possibleOrientation = Orientation.AntiTrigo;
        }
        else if ((ss2 == 0 && ss1 == lastSector) | ss2EqualsLastSector_ss1Is0_AntiTrigo)
        {
          possibleOrientation = Orientation.Trigo;
        }

        // Only non-Static edges update the carried orientation, so Static edges inherit the last
        // real direction.
        if (possibleOrientation != Orientation.Static)
        {
          defaultOrientation = possibleOrientation;
        }

        insectorId = ss1;
      }

      // fill all sector (points or curves)
      for (int i = 0; i < inCurve.Count; i++)
      {
        var i1 = i;
        var i2 = i + 1 == inCurve.Count ? 0 : i + 1;

        var dx1 = inCurve[i1].U;
        var dx2 = inCurve[i2].U;
        var dy1 = inCurve[i1].V;
        var dy2 = inCurve[i2].V;
        // left and right sectors
        var ss1 = (dx1 / inDelta).ToInt32();
        var ss2 = (dx2 / inDelta).ToInt32();
        if (ss1 > lastSector) ss1 = lastSector;
        if (ss2 > lastSector) ss2 = lastSector;

        var equalsx1 = EqualsWithTol(dx1, ss1 * inDelta);
        var equalsx2 = EqualsWithTol(dx2, ss2 * inDelta);

        var possibleOrientation = EqualsWithTol(dx1, dx2) ? Orientation.Static : (dx2 > dx1) ? Orientation.Trigo : Orientation.AntiTrigo;

        var isPoint01ForStatic =
          dx1.EqualsWithTolFast(0d) && dy1.EqualsWithTolFast(0d) && inCurve[i1].Po2D.CoincidesWith(Base.Geometry.Point2D.P0);

        var isPoint02ForStatic =
          dx2.EqualsWithTolFast(0d) && dy2.EqualsWithTolFast(0d) && inCurve[i2].Po2D.CoincidesWith(Base.Geometry.Point2D.P0);

        if (isPoint01ForStatic || isPoint02ForStatic)
        {
          possibleOrientation = Orientation.Static;
        }

        var ss1EqualsLastSector_ss2Is0_Trigo =
          equalsx1 && ss1 == 0 && ss2 == lastSector - 1;

        var ss2EqualsLastSector_ss1Is0_AntiTrigo =
          equalsx2 && ss2 == 0 && ss1 == lastSector - 1;

        if ((ss1 == 0 && ss2 == lastSector) | ss1EqualsLastSector_ss2Is0_Trigo)
        {
          possibleOrientation = Orientation.AntiTrigo;
        }
        else if ((ss2 == 0 && ss1 == lastSector) | ss2EqualsLastSector_ss1Is0_AntiTrigo)
        {
          possibleOrientation = Orientation.Trigo;
        }

        var sectorDiff = Math.Abs(ss1 - ss2);

        if (ss1 == 0 && ss2 == lastSector || ss1 == lastSector && ss2 == 0 ||
            ss1EqualsLastSector_ss2Is0_Trigo || ss2EqualsLastSector_ss1Is0_AntiTrigo)
        {
          // Seam crossings count as one sector apart even though their indices differ by
          // lastSector or lastSector − 1.
          sectorDiff = 1;
        }

        // Edges jumping more than two sectors are rejected unless they start or end at the origin.
        if (sectorDiff > 2 && !isPoint01ForStatic && !isPoint02ForStatic)
        {
          return false;
        }

        switch (possibleOrientation)
        {
          // sectors are same, or u are same
          case Orientation.Static:
            // An edge starting at the origin adds that point to every sector. An edge that only
            // ends at the origin falls through to the segment branch below.
            if (isPoint01ForStatic)
            {
              for (int j = 0; j < inSectors.Length; j++)
              {
                var s2 = j + 1 == inSectors.Length ? 0 : j + 1;
                inSectors[j].AddPointTo(inLoop, inOuter, i1, Orientation.Static, s2);
              }
            }
            else
            {
              // A Static edge stays within sector ss1. It takes the previous edge's sector as its
              // source and the carried orientation, since it has no direction of its own.
              inSectors[ss1].AddSegment(inLoop, inOuter, i1, i2, insectorId, ss1, defaultOrientation);
            }
            break;
          case Orientation.Trigo:
            // just a segment ss1 == ss2 or cross first point
            if (ss1 == ss2 || (equalsx1 & equalsx2) || (equalsx2 && ss1 + 1 == ss2))
            {
              // The edge is kept whole in ss1 when both points share a sector, both lie on
              // boundaries, or the second point sits on the lower boundary of the next sector. For
              // example, Delta 1.0 with U going from 0.5 to 1.0 gives ss1 0 and ss2 1 with
              // equalsx2.
              inSectors[ss1].AddSegment(inLoop, inOuter, i1, i2, ss1, ss2, possibleOrientation);
            }
            // cross same sector but no first point but first point is just after pt2 and dont touch 0
            else if (ss1 != ss2)
            {
              // Otherwise the edge is split: its first point leaves ss1 toward ss2 and its second
              // point enters ss2 from ss1. Only those two sectors receive entries.
              inSectors[ss1].AddPointTo(inLoop, inOuter, i1, possibleOrientation, ss2);
              inSectors[ss2].AddPointFrom(inLoop, inOuter, i2, possibleOrientation, ss1);
            }
            break;

          case Orientation.AntiTrigo:
            // just a segment ss1 == ss2 or cross first point
            if (ss1 == ss2 || (equalsx1 & equalsx2) || (equalsx1 && ss1 == ss2 + 1))
            {
              // Mirror of the Trigo case: the whole edge goes to the lower sector ss2, including
              // when the first point sits on the lower boundary of ss1, which is the top of ss2.
              inSectors[ss2].AddSegment(inLoop, inOuter, i1, i2, ss1, ss2, possibleOrientation);
            }
            // cross same sector but no first point but first point is just after pt2 and dont touch 0
            else if (ss1 != ss2)
            {
              if (ss1EqualsLastSector_ss2Is0_Trigo)
              {
                // For a seam-crossing edge starting at U = 0, the first point is also added as
                // leaving the last sector. With 7 sectors, U 0 to a point in sector 5 adds the
                // first point to sectors 6 and 0, and the second point to sector 5, coming from 0.
                inSectors[lastSector].AddPointTo(inLoop, inOuter, i1, possibleOrientation, ss2);
              }
              inSectors[ss1].AddPointTo(inLoop, inOuter, i1, possibleOrientation, ss2);
              inSectors[ss2].AddPointFrom(inLoop, inOuter, i2, possibleOrientation, ss1);
            }
            break;
        }
        if (possibleOrientation != Orientation.Static)
        {
          defaultOrientation = possibleOrientation;
        }

        // Carries this edge's first sector to the next edge as its source sector.
        insectorId = ss1;
      }
      return true;
    }
    #endregion
  }
}
