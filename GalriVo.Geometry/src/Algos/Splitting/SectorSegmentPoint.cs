/*
 * Refers to one end of a SectorSegment and reads that end's orientation and point index, plus the
 * segment's loop, sectors and outer flag. A point is resolved by picking the outer or inner loop
 * list with IsOuter, the loop with LoopId, and the vertex with Id. The adjacency helpers compare
 * two such ends on the same loop, treating consecutive indices and the last/first pair as
 * neighbours. The static SearchAdjacent uses them to find a pair of neighbouring ends across two
 * lists, preferring ends that share an index.
 */
namespace GalriVo.Geometry.Algos.Splitting
{
  using GalriVo.Geometry.Meshes.Makers;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;

  [DebuggerDisplay("O={IsOuter} LoopId={LoopId} Id={Id} Orientation={Orientation} FromSectorId={FromSectorId} ToSectorId={ToSectorId}")]
  class SectorSegmentPoint
  {
    public SectorSegment Segment { get; private set; }
    /// <summary>
    /// True for the segment's start end, false for its end.
    /// </summary>
    public bool Start { get; private set; }

    public SectorSplitting.Orientation Orientation { get { return Start ? Segment.OrientationStart : Segment.OrientationEnd; } }
    public bool IsOuter { get { return Segment.IsOuter; } }
    public int LoopId { get { return Segment.LoopId; } }
    public int Id { get { return Start ? Segment.StartId : Segment.EndId; } }
    public int FromSectorId { get { return Segment.FromSectorId; } }
    public int ToSectorId { get { return Segment.ToSectorId; } }

    public SectorSegmentPoint(SectorSegment inSectorSegment, bool inStart)
    {
      Segment = inSectorSegment;
      Start = inStart;
    }

    #region Helpers
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MeshMakerPointList GetCurve(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
    {
      return IsOuter ? inOuterLoops[LoopId] : inInnerLoops[LoopId];
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MeshMakerPoint GetPoint(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
    {
      var curve = GetCurve(inOuterLoops, inInnerLoops);
      return curve[Id];
    }

    /// <summary>
    /// Two ends are adjacent when they share the outer flag and loop and their indices differ by at
    /// most one; the loop's last and first indices also count as adjacent. On a ten-point loop, ids
    /// 9 and 0 give true, 4 and 5 give true, 4 and 4 give true with outSameId set, and 4 and 6 give
    /// false. On a one-point loop, ids 0 and 0 hit the wrap test and return true with outSameId
    /// false.
    /// </summary>
    public bool IsAdjacent(SectorSegmentPoint inSectorSegmentPoint,
                           List<MeshMakerPointList> inOuterLoops,
                           List<MeshMakerPointList> inInnerLoops,
                           out bool outSameId)
    {
      outSameId = false;

      if (IsOuter != inSectorSegmentPoint.IsOuter) return false;
      if (LoopId != inSectorSegmentPoint.LoopId) return false;

      var curve = GetCurve(inOuterLoops, inInnerLoops);
      if ((Id == curve.Count - 1 && inSectorSegmentPoint.Id == 0) || (Id == 0 && inSectorSegmentPoint.Id == curve.Count - 1)) return true;

      var diff = Math.Abs(Id - inSectorSegmentPoint.Id);
      outSameId = (diff == 0);
      return diff < 2;
    }

    /// <summary>
    /// Returns the first index whose Id matches exactly. Otherwise it returns the first adjacent
    /// index, looking at most one entry past that hit for an exact match. With this Id 4 and list
    /// Ids [3, 4], index 1 is returned; with [3, 5, 4], index 0 is returned, because the scan stops
    /// at 5. outSameId is true only for an exact match, and -1 means no adjacent entry.
    /// </summary>
    public int SearchAdjacent(List<SectorSegmentPoint> inSectorSegmentPointList,
                              List<MeshMakerPointList> inOuterLoops,
                              List<MeshMakerPointList> inInnerLoops,
                              out bool outSameId)
    {
      outSameId = false;

      var idFound = -1;
      for (int i = 0; i < inSectorSegmentPointList.Count; i++)
      {
        if (IsAdjacent(inSectorSegmentPointList[i], inOuterLoops, inInnerLoops, out outSameId))
        {
          if (outSameId) return i;
          if (idFound != -1) return idFound;
          idFound = i;
        }
        else
        {
          if (idFound != -1) return idFound;
        }
      }
      return idFound;
    }

    /// <summary>
    /// Finds the first entry of list 1 that has an adjacent entry in list 2. If that is not an
    /// exact id match, it tries the entries just before and just after it in list 1, wrapping
    /// around, and takes the first exact match; otherwise it returns the original pair. Returns
    /// false, with both ids -1, when no entry of list 1 has a match, including when list 1 is
    /// empty.
    /// </summary>
    public static bool SearchAdjacent(List<SectorSegmentPoint> inSectorSegmentPointList1,
                                      List<SectorSegmentPoint> inSectorSegmentPointList2,
                                      List<MeshMakerPointList> inOuterLoops,
                                      List<MeshMakerPointList> inInnerLoops,
                                      out int outId1, out int outId2,
                                      out bool outSameId)
    {
      outId1 = -1;
      outId2 = -1;
      outSameId = false;

      int i, j = -1;
      bool sameId = false;
      SectorSegmentPoint p = null;
      for (i = 0; i < inSectorSegmentPointList1.Count; i++)
      {
        p = inSectorSegmentPointList1[i];
        j = p.SearchAdjacent(inSectorSegmentPointList2, inOuterLoops, inInnerLoops, out sameId);
        if (j != -1) break;
      }

      if (j == -1)
      {
        return false;
      }
      else
      {
        if (sameId)
        {
          outId1 = i;
          outId2 = j;
          outSameId = true;

          return true;
        }

        // The previous entry wraps from 0 to the last. With a single entry, both neighbours are
        // that same entry.
        var i1 = i - 1 > -1 ? i - 1 : inSectorSegmentPointList1.Count - 1;
        p = inSectorSegmentPointList1[i1];
        var j2 = p.SearchAdjacent(inSectorSegmentPointList2, inOuterLoops, inInnerLoops, out sameId);

        if (sameId)
        {
          outId1 = i1;
          outId2 = j2;
          outSameId = true;

          return true;
        }

        var i2 = i + 1 < inSectorSegmentPointList1.Count ? i + 1 : 0;
        p = inSectorSegmentPointList1[i2];
        var j3 = p.SearchAdjacent(inSectorSegmentPointList2, inOuterLoops, inInnerLoops, out sameId);

        if (sameId)
        {
          outId1 = i2;
          outId2 = j3;
          outSameId = true;

          return true;
        }

        outId1 = i;
        outId2 = j;
        outSameId = false;

        return true;
      }
    }
    #endregion
  }
}
