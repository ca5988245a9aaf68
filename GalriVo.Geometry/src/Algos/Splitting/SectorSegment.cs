/*
 * Describes one piece of a boundary loop inside a sector as a range of point indices, StartId to
 * EndId, in one outer or inner MeshMakerPointList chosen by IsOuter and LoopId. Each end keeps an
 * orientation and the neighbouring sector id on that side. GetExtremities folds the two
 * orientations into one of five classes that Sector uses to group segments into curves. Points are
 * never stored, so every method that reads coordinates takes the outer and inner loop lists, and a
 * segment is a single point when StartId equals EndId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GalriVo.Base;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Makers;

#pragma warning disable RCS1231, IDE0007, IDE0010, IDE1006

namespace GalriVo.Geometry.Algos.Splitting
{
    /// <summary>
    /// All fields are public and mutable; Sector changes the ids and end data of segments in place
    /// while merging and adjusting them.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("O={IsOuter} LoopId={LoopId} StartId={StartId} EndId={EndId} {GetExtremities()} FromSectorId={FromSectorId} ToSectorId={ToSectorId}")]
    internal class SectorSegment
    {
        public SectorSplitting.Orientation OrientationStart;
        public SectorSplitting.Orientation OrientationEnd;
        public bool IsOuter;
        public int LoopId;
        public int StartId;
        public int EndId;
        public int FromSectorId;
        public int ToSectorId;

        /// <summary>
        /// Both ends Static and every id -1, which is not a valid index until the fields are set.
        /// </summary>
        public SectorSegment()
        {
            OrientationStart = SectorSplitting.Orientation.Static;
            OrientationEnd = SectorSplitting.Orientation.Static;
            IsOuter = true;
            LoopId = -1;
            StartId = -1;
            EndId = -1;
            FromSectorId = -1;
            ToSectorId = -1;
        }

        public SectorSegment(bool inOuter, int inLoopId, int inStartId, int inEndId, SectorSplitting.Orientation inOrientationStart, SectorSplitting.Orientation inOrientationEnd, int inFromSectorId, int inToSectorId)
        {
            OrientationStart = inOrientationStart;
            OrientationEnd = inOrientationEnd;
            IsOuter = inOuter;
            LoopId = inLoopId;
            StartId = inStartId;
            EndId = inEndId;
            FromSectorId = inFromSectorId;
            ToSectorId = inToSectorId;
        }

        /// <summary>
        /// Builds a one-point segment from a single point record, with that record's orientation at
        /// both ends.
        /// </summary>
        public SectorSegment(SectorSegmentPoint inSectorSegmentPoint)
        {
            OrientationStart = inSectorSegmentPoint.Orientation;
            OrientationEnd = inSectorSegmentPoint.Orientation;
            IsOuter = inSectorSegmentPoint.IsOuter;
            LoopId = inSectorSegmentPoint.LoopId;
            StartId = inSectorSegmentPoint.Id;
            EndId = inSectorSegmentPoint.Id;
            FromSectorId = inSectorSegmentPoint.FromSectorId;
            ToSectorId = inSectorSegmentPoint.ToSectorId;
        }

        /// <summary>
        /// Copies every field; all of them are value types, so later in-place edits to either
        /// segment do not affect the other.
        /// </summary>
        public SectorSegment(SectorSegment inSectorSegment)
        {
            OrientationStart = inSectorSegment.OrientationStart;
            OrientationEnd = inSectorSegment.OrientationEnd;
            IsOuter = inSectorSegment.IsOuter;
            LoopId = inSectorSegment.LoopId;
            StartId = inSectorSegment.StartId;
            EndId = inSectorSegment.EndId;
            FromSectorId = inSectorSegment.FromSectorId;
            ToSectorId = inSectorSegment.ToSectorId;
        }


        /// <summary>
        /// IsOuter selects the list and LoopId the loop within it, so LoopId must be valid for that
        /// list.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public MeshMakerPointList GetCurve(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            return ((IsOuter) ? inOuterLoops[LoopId] : inInnerLoops[LoopId]);
        }


        public MeshMakerPoint GetStartPoint(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            var list = GetCurve(inOuterLoops, inInnerLoops);
            return list[StartId];
        }

        public MeshMakerPoint GetEndPoint(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            var list = GetCurve(inOuterLoops, inInnerLoops);
            return list[EndId];
        }

        /// <summary>
        /// Yields the start record, then the end record; a one-point segment yields only once so
        /// its point is not reported twice.
        /// </summary>
        public IEnumerable<SectorSegmentPoint> GetPoints()
        {
            if (IsPoint)
            {
                yield return new SectorSegmentPoint(this, true);
            }
            else
            {
                yield return new SectorSegmentPoint(this, true);
                yield return new SectorSegmentPoint(this, false);
            }
        }

        public bool IsPoint => StartId == EndId;
        public bool IsSegment => StartId != EndId;

        /// <summary>
        /// Counts loop points from StartId to EndId inclusive, stepping upward when StartId is
        /// smaller and downward otherwise; e.g. 2..5 gives 4 and 5..2 also gives 4.
        /// </summary>
        public int GetPointsNumber(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            if (StartId == EndId) return 1;
            var curve = GetCurve(inOuterLoops, inInnerLoops);
            int count = 1;

            var nextIndice = StartId;
            if (StartId < EndId)
            {
                while (nextIndice != EndId)
                {
                    nextIndice++;
                    if (nextIndice < 0) nextIndice = curve.Count - 1;
                    if (nextIndice >= curve.Count) nextIndice = 0;
                    count++;
                }
            }
            else
            {
                while (nextIndice != EndId)
                {
                    nextIndice--;
                    if (nextIndice < 0) nextIndice = curve.Count - 1;
                    if (nextIndice >= curve.Count) nextIndice = 0;
                    count++;
                }
            }

            return count;
        }



        /// <summary>
        /// True when both segments lie on the same loop and this one ends where the other starts,
        /// one index past that start, or at the last index while the other starts at 0; e.g. with
        /// 10 points, EndId 9 and StartId 0 are contiguous.
        /// </summary>
        public bool AreContiguous(SectorSegment inSectorSegment, List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            if (IsOuter != inSectorSegment.IsOuter) return false;  // Different outer
            if (LoopId != inSectorSegment.LoopId) return false;   // Different loopid

            var curve = GetCurve(inOuterLoops, inInnerLoops);

            return (EndId == inSectorSegment.StartId) ||
                   (EndId == inSectorSegment.StartId + 1) ||
                   ((EndId == (curve.Count - 1)) && (inSectorSegment.StartId == 0));
        }



        /// <summary>
        /// Tests the straight gap from this segment's end point to the other's start point against
        /// every edge of both loops, each taken as closed, and returns at the first hit; contiguous
        /// segments give false without any test.
        /// </summary>
        public bool IntersectLocally(SectorSegment inSectorSegment, List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            if (AreContiguous(inSectorSegment, inOuterLoops, inInnerLoops)) return false;

            var curve1 = GetCurve(inOuterLoops, inInnerLoops);
            var curve2 = inSectorSegment.GetCurve(inOuterLoops, inInnerLoops);

            var point1 = curve1[EndId];
            var point2 = curve2[inSectorSegment.StartId];

            var p1 = point1.Po2D;
            var p2 = point2.Po2D;

            Point2D p3;
            Point2D p4;

            for (var i = 0; i < curve1.Count; i++)
            {
                var nextIndex = ((i + 1) == curve1.Count) ? 0 : i + 1;
                p3 = curve1[i].Po2D;
                p4 = curve1[nextIndex].Po2D;
                if (Point2D.Intersects(ref p1, ref p2, ref p3, ref p4))
                {
                    return true;
                }
            }
            for (var i = 0; i < curve2.Count; i++)
            {
                var nextIndex = ((i + 1) == curve2.Count) ? 0 : i + 1;
                p3 = curve2[i].Po2D;
                p4 = curve2[nextIndex].Po2D;
                if (Point2D.Intersects(ref p1, ref p2, ref p3, ref p4))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first letter is the start orientation and the second the end, T for Trigo and A for
        /// AntiTrigo; S means both ends are Static.
        /// </summary>
        public enum Extremities
        {
            TT,
            AA,
            TA,
            AT,
            S,
        }

        /// <summary>
        /// A Static end takes the letter of the other end, e.g. a Trigo start with a Static end
        /// gives TT; any pair outside these nine raises InvalidOperationException.
        /// </summary>
        public Extremities GetExtremities()
        {
            if ((OrientationStart == SectorSplitting.Orientation.Trigo) && (OrientationEnd == SectorSplitting.Orientation.Trigo)) return Extremities.TT;
            if ((OrientationStart == SectorSplitting.Orientation.AntiTrigo) && (OrientationEnd == SectorSplitting.Orientation.AntiTrigo)) return Extremities.AA;
            if ((OrientationStart == SectorSplitting.Orientation.Trigo) && (OrientationEnd == SectorSplitting.Orientation.AntiTrigo)) return Extremities.TA;
            if ((OrientationStart == SectorSplitting.Orientation.AntiTrigo) && (OrientationEnd == SectorSplitting.Orientation.Trigo)) return Extremities.AT;
            if ((OrientationStart == SectorSplitting.Orientation.Trigo) && (OrientationEnd == SectorSplitting.Orientation.Static)) return Extremities.TT;
            if ((OrientationStart == SectorSplitting.Orientation.Static) && (OrientationEnd == SectorSplitting.Orientation.Trigo)) return Extremities.TT;
            if ((OrientationStart == SectorSplitting.Orientation.AntiTrigo) && (OrientationEnd == SectorSplitting.Orientation.Static)) return Extremities.AA;
            if ((OrientationStart == SectorSplitting.Orientation.Static) && (OrientationEnd == SectorSplitting.Orientation.AntiTrigo)) return Extremities.AA;
            if ((OrientationStart == SectorSplitting.Orientation.Static) && (OrientationEnd == SectorSplitting.Orientation.Static)) return Extremities.S;
            throw new InvalidOperationException("Unsupported segment orientation.");
        }

        /// <summary>
        /// On the same loop, equal ends or this end one past the other's report adjacency with
        /// outStart false; otherwise equal starts or this start one past the other's report it with
        /// outStart true. The end test runs first, so when both match outStart stays false.
        /// </summary>
        public bool IsAdjacent(SectorSegment inSectorSegment, out bool outStart)
        {
            outStart = false;
            if (IsOuter != inSectorSegment.IsOuter) return false;  // Different outer
            if (LoopId != inSectorSegment.LoopId) return false;   // Different loopid

            if ((EndId == inSectorSegment.EndId) || (EndId == inSectorSegment.EndId + 1)) return true;   // Adjacent
            if ((StartId == inSectorSegment.StartId) || (StartId == inSectorSegment.StartId + 1)) { outStart = true; return true; }  // Adjacent

            return false; // Not adjacent
        }
    }
}
