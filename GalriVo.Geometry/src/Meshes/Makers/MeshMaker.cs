/*
 * Cuts closed (U, V) parameter loops where they cross the seam of a U- or V-periodic surface,
 * rejoins the pieces along the sides of the parameter rectangle, and defines the abstract base
 * that concrete mesh makers derive from. TryCut and CutLoops share one scan. Each loop is copied
 * and its points are wrapped into the range. Every edge whose coordinate jumps by more than half a
 * period ends a piece, and both ends of each piece are recorded as Extremity objects in four
 * per-side lists. The lists are sorted along their side and chained through Previous and Next
 * (CutLoops does this through LinkNodes). Each chain is then walked to concatenate pieces, with
 * CreateLink filling the boundary between consecutive ends with evenly spaced points. New wrapped,
 * seam and link points take fresh indices from the caller's inShift counter, which is advanced by
 * one for each of them.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Numerics;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// Base of the mesh makers: keeps the parameters and owning scene object given at construction
    /// and leaves tessellation and tolerance handling to derived types, while the static
    /// seam-cutting helpers need no instance.
    /// </summary>
    public abstract class MeshMaker : IMeshMaker
    {
        /// <summary>
        /// Unlike the two enums below this one has no None member, so its default zero value is
        /// FaceID and a main mapping is one of the three listed choices.
        /// </summary>
        public enum MainTextureCoordinatesMapType
        {
            FaceID = 0,
            FaceUV = 1,
            SurfaceUV = 2
        }

        /// <summary>
        /// Same choices as the main mapping shifted by one, with None = 0, so a default-initialised
        /// value is None.
        /// </summary>
        public enum AdditionalTextureCoordinatesMapType
        {
            None = 0,
            FaceID = 1,
            FaceUV = 2,
            SurfaceUV = 3
        }

        /// <summary>
        /// Same layout as AdditionalTextureCoordinatesMapType; its numeric values differ from
        /// MainTextureCoordinatesMapType by one, so values must not be cast between the two enums.
        /// </summary>
        public enum NormalMapTextureCoordinatesMapType
        {
            None = 0,
            FaceID = 1,
            FaceUV = 2,
            SurfaceUV = 3
        }

        #region Structures internes

        /// <summary>
        /// One end of a cut piece, where the piece meets a side of the parameter rectangle; ends of
        /// the same side are sorted and chained through Previous and Next to decide which pieces
        /// are joined and in which order.
        /// </summary>
        private class Extremity
        {
            /// <summary>
            /// Piece this end belongs to; both ends of a piece refer to the same list object, and
            /// the cutting methods redirect this reference when a loop's first piece is replaced by
            /// its merged version.
            /// </summary>
            internal MeshMakerPointList Loop;

            /// <summary>
            /// Chain links set while pairing ends; a chain starts at an end whose Previous is null
            /// and is walked through Next when pieces are concatenated.
            /// </summary>
            internal Extremity Previous, Next;

            internal bool Treated;

            /// <summary>
            /// Position of the end with X as U and Y as V; for a piece's last end it is the
            /// unwrapped seam point, which can lie one period outside the range.
            /// </summary>
            internal Point2D Point = Point2D.P0;

            /// <summary>
            /// Groups ends that belong together: TryCut stores the input loop index, so every piece
            /// of one loop shares it, whereas CutLoops stores the piece's own index in its working
            /// list.
            /// </summary>
            internal int LoopId = -1;
            
            /// <summary>
            /// Side of the rectangle this end lies on; CreateLink draws a straight run when both
            /// ends share a side and an L-shaped run otherwise.
            /// </summary>
            internal Side Boundary;

            /// <summary>
            /// Returns the points strictly between this end and inDestination, spaced at most
            /// angularTol apart per axis. Per axis the count is the truncated |delta / angularTol|,
            /// raised by one when the spacing still exceeds the tolerance: deltaU = 0.25 and
            /// angularTol = 0.1 give 2, then 0.125 &gt; 0.1 gives 3, so two inner points 0.0833
            /// apart. A delta below the tolerance divides by zero into infinity and yields 1
            /// interval with no inner point; a zero delta yields NaN, the count stays 0 and that
            /// leg is skipped.
            /// </summary>
            internal MeshMakerPointList CreateLink(Extremity inDestination, double angularTol, ref int inShift)
            {
                double deltaU, deltaV;
                int step, subdivisions;

                // Ends on different sides: the run turns at the corner (Point.X,
                // inDestination.Point.Y), one leg along U and the other along V.
                if (Boundary != inDestination.Boundary)
                {
                    // Both deltas point from the destination towards this end; the else branch
                    // flips their sign to walk the other way.
                    deltaU = Point.X - inDestination.Point.X;
                    deltaV = Point.Y - inDestination.Point.Y;

                    step = Math.Abs((int)(deltaU / angularTol));
                    subdivisions = Math.Abs((int)(deltaV / angularTol));

                    if (Math.Abs(deltaU) / step > angularTol)
                        step++;

                    if (Math.Abs(deltaV) / subdivisions > angularTol)
                        subdivisions++;
                    
                    deltaU /= step;
                    deltaV /= subdivisions;

                    // Capacity step + subdivisions covers the inner points of both legs plus the
                    // corner.
                    var loop = new MeshMakerPointList(step + subdivisions);
                    // For UMin to VMin and UMax to VMax the run starts at the destination: along U
                    // towards Point.X, then the corner, then along V towards Point.Y, so it ends
                    // next to this end.
                    if (Boundary == Side.UMin && inDestination.Boundary == Side.VMin || Boundary == Side.UMax && inDestination.Boundary == Side.VMax)
                    {
                        Point2D baryPo = inDestination.Point;
                        for (int i = 1; i < step; ++i)
                        {
                            var geometryPo = baryPo + new Vector2D(deltaU * i, 0);

                            var meshPoint = new MeshMakerPoint(inShift++, geometryPo, geometryPo.X, geometryPo.Y);
                            loop.Add(meshPoint);
                        }
                        // The corner is added exactly once, between the two legs, even when a leg
                        // has no inner point.
                        baryPo.X = Point.X;
                        baryPo.Y = inDestination.Point.Y;
                        {
                            var meshPoint = new MeshMakerPoint(inShift++, baryPo, baryPo.X, baryPo.Y);
                            loop.Add(meshPoint);
                        }
                        for (int i = 1; i < subdivisions; ++i)
                        {
                            var geometryPo = baryPo + new Vector2D(0, deltaV * i);

                            var meshPoint = new MeshMakerPoint(inShift++, geometryPo, geometryPo.X, geometryPo.Y);
                            loop.Add(meshPoint);
                        }
                    }
                    else
                    {
                        // Any other pair of sides walks from this end instead: along V towards the
                        // destination's V, then the corner, then along U towards the destination's
                        // U.
                        deltaU *= -1;
                        deltaV *= -1;

                        Point2D baryPo = Point;
                        for (int i = 1; i < subdivisions; ++i)
                        {
                            var geometryPo = baryPo + new Vector2D(0, deltaV * i);

                            var meshPoint = new MeshMakerPoint(inShift++, geometryPo, geometryPo.X, geometryPo.Y);
                            loop.Add(meshPoint);
                        }
                        baryPo.X = Point.X;
                        baryPo.Y = inDestination.Point.Y;
                        {
                            var meshPoint = new MeshMakerPoint(inShift++, baryPo, baryPo.X, baryPo.Y);
                            loop.Add(meshPoint);
                        }
                        for (int i = 1; i < step; ++i)
                        {
                            var geometryPo = baryPo + new Vector2D(deltaU * i, 0);

                            var meshPoint = new MeshMakerPoint(inShift++, geometryPo, geometryPo.X, geometryPo.Y);
                            loop.Add(meshPoint);
                        }
                    }
                    return loop;
                }
                else
                {
                    // Same side: one straight run whose count comes from the larger delta, so
                    // spacing along the longer axis stays within angularTol; a largest delta of
                    // 0.5 with tolerance 0.2 gives 2, spacing 0.25 > 0.2, so 3 divisions and inner
                    // points at one and two thirds.
                    double deltaX = inDestination.Point.X - Point.X;
                    double deltaY = inDestination.Point.Y - Point.Y;

                    double max = Math.Abs(deltaX) > Math.Abs(deltaY) ? Math.Abs(deltaX) : Math.Abs(deltaY);
                    int division = (int)(max / angularTol);
                    if ((max / division) > angularTol)
                        division++;

                    deltaX /= division;
                    deltaY /= division;

                    var loop = new MeshMakerPointList(division);
                    // Starting at 1 and stopping before division leaves out both end points, which
                    // already belong to the pieces being joined; a zero distance gives an empty
                    // list.
                    for (int i = 1; i < division; i++)
                    {
                        Point2D baryPo = Point + new Vector2D(deltaX * i, deltaY * i);

                        var meshPoint = new MeshMakerPoint(inShift++, baryPo, baryPo.X, baryPo.Y);
                        loop.Add(meshPoint);
                    }
                    return loop;
                }
            }

            /// <summary>
            /// Follows Next to the end of the chain and returns the last extremity, or this one
            /// when it has no successor; the chain must end, since a ring of Next links would keep
            /// this loop running.
            /// </summary>
            internal Extremity GetLastExtremity()
            {
                Extremity target = this;
                while (target.Next != null)
                {
                    target = target.Next;
                }
                return target;
            }
        }
        
        /// <summary>
        /// Side of the parameter rectangle crossed by a loop edge; None marks a loop that has not
        /// crossed a seam yet, for which no start extremity is recorded.
        /// </summary>
        private enum Side
        {
            None,
            UMin,
            UMax,
            VMin,
            VMax
        }

        /// <summary>
        /// Orders ends along their side, by V for UMin and UMax and by U for VMin and VMax, in
        /// increasing order; Side.None treats all ends as equal.
        /// </summary>
        private class ExtremityComparer : IComparer<Extremity>
        {
            private readonly Side side;
            public ExtremityComparer(Side inSide)
            {
                side = inSide;
            }

            public int Compare(Extremity x, Extremity y)
            {
                switch (side)
                {
                    case Side.UMin:
                    case Side.UMax:
                        return x.Point.Y.CompareTo(y.Point.Y);
                    case Side.VMin:
                    case Side.VMax:
                        return x.Point.X.CompareTo(y.Point.X);
                    case Side.None:
                    default:
                        return 0;
                }
            }
        }

        #endregion

        /// <summary>
        /// Cuts each loop at the seams of a periodic surface and joins the pieces into new loops
        /// flagged IsPeriodic. Returns false with outLoops null when the surface is periodic in
        /// neither direction or when no edge crosses a seam. On success outLoops holds only loops
        /// rebuilt from pieces, so a loop that never crosses a seam adds nothing to it. The first
        /// piece of each chain is extended in place while joining.
        /// </summary>
        public static bool TryCut(List<MeshMakerPointList> inLoops, Surface.Periodicities periodicities, Range1D inRangeU, Range1D inRangeV, double inAgularTolerance, ref int inShift, out List<MeshMakerPointList> outLoops)
        {
            outLoops = null;
            if (periodicities.IsNotPeriodic())
                return false;

            // The full period is rangeU or rangeV; an edge whose coordinate jumps by more than
            // half a period is taken as a seam crossing rather than as a long edge.
            bool UPeriodic = periodicities.IsUPeriodic();

            double minU = inRangeU.Min;
            double maxU = inRangeU.Max;
            double rangeU = maxU - minU;
            double halfRangeU = rangeU * 0.5;

            bool VPeriodic = periodicities.IsVPeriodic();

            double minV = inRangeV.Min;
            double maxV = inRangeV.Max;
            double rangeV = maxV - minV;
            double halfRangeV = rangeV * 0.5;

            bool needCut = false;
            // loops collects the pieces of every input loop; the four cut lists collect their ends
            // per side of the rectangle.
            var loops = new List<MeshMakerPointList>(inLoops.Count);
            var cutLeft = new List<Extremity>(inLoops.Count);
            var cutRight = new List<Extremity>(inLoops.Count);
            var cutBottom = new List<Extremity>(inLoops.Count);
            var cutTop = new List<Extremity>(inLoops.Count);

            for (int i = 0; i < inLoops.Count; i++)
            {
                var copyOfLoop = new MeshMakerPointList(inLoops[i]);
                // localStartIndex is where this loop's first piece will sit in loops; startIndex
                // is the index of the last edge that crossed a seam, -1 while none has.
                int localStartIndex = loops.Count;
                int startIndex = -1;
                Side previousSide = Side.None;
                for (int y = 0; y < copyOfLoop.Count; y++)
                {
                    // The closing edge pairs the last point with the first one.
                    int next = y + 1 < copyOfLoop.Count ? y + 1 : 0;
                    // Les points sont clonés pour ne pas modifier ceux de la boucle de façon définitive.
                    Point2D currentPo = copyOfLoop[y].Po2D;
                    Point2D nextPo = copyOfLoop[next].Po2D;

                    //Peut se faire lors du pliage sur un cylindre par exemple car les coordonnées des poins sont déjà recalées.
                    if (UPeriodic)
                    {
                        // A point outside the range is moved by one period and stored in the
                        // working list as a new point with a fresh index; with U in [0, 10], u =
                        // 10.5 becomes 0.5 and u = -1 becomes 9. Only one period is removed, and a
                        // point replaced as next is read back already in range when it becomes
                        // current, so it is not replaced again.
                        if (currentPo.X > maxU)
                        {
                            currentPo.X -= rangeU;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }
                        else if (currentPo.X < minU)
                        {
                            currentPo.X += rangeU;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }

                        if (nextPo.X > maxU)
                        {
                            nextPo.X -= rangeU;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                        else if (nextPo.X < minU)
                        {
                            nextPo.X += rangeU;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                    }
                    if (VPeriodic)
                    {
                        if (currentPo.Y > maxV)
                        {
                            currentPo.Y -= rangeV;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }
                        else if (currentPo.Y < minV)
                        {
                            currentPo.Y += rangeV;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }

                        if (nextPo.Y > maxV)
                        {
                            nextPo.Y -= rangeV;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                        else if (nextPo.Y < minV)
                        {
                            nextPo.Y += rangeV;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                    }

                    // uDest and vDest start equal to the next point and move by one period only in
                    // a direction where a seam is crossed.
                    double uCurrent = currentPo.X, vCurrent = currentPo.Y, uNext = nextPo.X, vNext = nextPo.Y, uDest = nextPo.X, vDest = nextPo.Y;
                    bool cut = false;
                    Side nextSide = Side.None;
                    int begin = y;

                    if (UPeriodic)
                    {
                        // With U in [0, 10], going from u = 9.8 to u = 0.3 jumps 9.5 > 5; 0.3 is
                        // nearer 0 than 10, so uDest = 10.3 and the piece leaves through UMax.
                        // Going from 0.3 to 9.8 instead gives uDest = -0.2 and the side UMin.
                        if (Math.Abs(uCurrent - uNext) > halfRangeU)
                        {
                            if (Math.Abs(uNext - minU) < Math.Abs(maxU - uNext))
                            {
                                uDest = uNext + rangeU;
                                nextSide = Side.UMax;
                            }
                            else
                            {
                                uDest = uNext - rangeU;
                                nextSide = Side.UMin;
                            }
                            cut = true;
                        }
                    }

                    // When an edge crosses both seams, both destinations are unwrapped but
                    // nextSide keeps the V side, because this test runs after the U one.
                    if (VPeriodic)
                    {
                        if (Math.Abs(vCurrent - vNext) > halfRangeV)
                        {
                            if (Math.Abs(vNext - minV) < Math.Abs(maxV - vNext))
                            {
                                vDest = vNext + rangeV;
                                nextSide = Side.VMax;
                            }
                            else
                            {
                                vDest = vNext - rangeV;
                                nextSide = Side.VMin;
                            }
                            cut = true;
                        }
                    }

                    // The startIndex + 1 != next test skips an empty piece, which would happen if
                    // two seam crossings fell on consecutive edges.
                    // A single cut found on the closing edge takes the whole loop as the piece.
                    if (cut && startIndex == -1 && y == copyOfLoop.Count - 1)
                        next = copyOfLoop.Count;
                    if (cut && startIndex + 1 != next)
                    {
                        needCut = true;
                        // The piece runs from the point after the previous crossing up to this
                        // edge, then the unwrapped end is added so it reaches past the seam,
                        // unless the current point already coincides with it in both U and V: (10,
                        // 2) followed by (0, 2) in U range [0, 10] gives uDest = 10, so nothing is
                        // added.
                        var sublist = new MeshMakerPointList(copyOfLoop, startIndex + 1, next);
                        if(!uCurrent.EqualsWithTol(uDest) || !vCurrent.EqualsWithTol(vDest))
                        {
                            var meshPo = new MeshMakerPoint(inShift++, new Point2D(uDest, vDest), uDest, vDest);
                            sublist.Add(meshPo);
                        }

                        // A piece begins where the previous crossing re-entered the rectangle, on
                        // the side opposite to the one it left through, so leaving through UMin
                        // means starting at UMax; for the first piece previousSide is None and its
                        // start is recorded after the merge with the loop's tail.
                        switch (previousSide)
                        {
                            case Side.UMin:
                                cutRight.Add(new Extremity { Boundary = Side.UMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                                break;
                            case Side.UMax:
                                cutLeft.Add(new Extremity { Boundary = Side.UMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                                break;
                            case Side.VMin:
                                cutTop.Add(new Extremity { Boundary = Side.VMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                                break;
                            case Side.VMax:
                                cutBottom.Add(new Extremity { Boundary = Side.VMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                                break;
                        }
                        
                        // The piece's last point is its end on the side just crossed.
                        switch (nextSide)
                        {
                            case Side.UMin:
                                cutLeft.Add(new Extremity { Boundary = Side.UMin, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = i });
                                break;
                            case Side.UMax:
                                cutRight.Add(new Extremity { Boundary = Side.UMax, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = i });
                                break;
                            case Side.VMin:
                                cutBottom.Add(new Extremity { Boundary = Side.VMin, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = i });
                                break;
                            case Side.VMax:
                                cutTop.Add(new Extremity { Boundary = Side.VMax, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = i });
                                break;
                        }
                        
                        // Remembers this crossing so the next piece starts after this edge and
                        // records its start on the opposite side.
                        previousSide = nextSide;
                        startIndex = begin;
                        loops.Add(sublist);
                    }
                }

                // The points after the last crossing and those before the first one form one
                // continuous piece across the start of the list, so the tail is put in front of
                // the first piece and replaces it in loops.
                if (startIndex != -1)
                {
                    MeshMakerPointList firstPiece = loops[localStartIndex];
                    var sublist = new MeshMakerPointList(copyOfLoop, startIndex + 1, copyOfLoop.Count);
                    sublist.AddRange(firstPiece);
                    loops[localStartIndex] = sublist;
                    // The merged piece gets the start end that the first piece could not get while
                    // previousSide was None.
                    switch (previousSide)
                    {
                        case Side.UMin:
                            cutRight.Add(new Extremity { Boundary = Side.UMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                            break;
                        case Side.UMax:
                            cutLeft.Add(new Extremity { Boundary = Side.UMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                            break;
                        case Side.VMin:
                            cutTop.Add(new Extremity { Boundary = Side.VMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                            break;
                        case Side.VMax:
                            cutBottom.Add(new Extremity { Boundary = Side.VMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = i });
                            break;
                    }

                    // Ends recorded for the first piece still refer to the replaced list; they are
                    // redirected so that joining uses the merged one.
                    for (int f = 0; f < cutLeft.Count; f++)
                    {
                        if (firstPiece == cutLeft[f].Loop)
                            cutLeft[f].Loop = sublist;
                    }
                    for (int f = 0; f < cutRight.Count; f++)
                    {
                        if (firstPiece == cutRight[f].Loop)
                            cutRight[f].Loop = sublist;
                    }
                    for (int f = 0; f < cutBottom.Count; f++)
                    {
                        if (firstPiece == cutBottom[f].Loop)
                            cutBottom[f].Loop = sublist;
                    }
                    for (int f = 0; f < cutTop.Count; f++)
                    {
                        if (firstPiece == cutTop[f].Loop)
                            cutTop[f].Loop = sublist;
                    }
                }
            }

            if (!needCut)
                return false;

            // Capacity for the case where every end heads its own chain.
            var result = new List<Extremity>(cutLeft.Count + cutRight.Count + cutBottom.Count + cutTop.Count);

            if (cutLeft.Count > 0)
            {
                // Once sorted by V, neighbouring ends are chained over overlapping pairs, 0 with
                // 1, then 1 with 2, so one chain can run along the whole side.
                cutLeft.Sort(new ExtremityComparer(Side.UMin));
                for (int i = 0; i < cutLeft.Count - 1; i++)
                {
                    Extremity current = cutLeft[i];//droit
                    Extremity previous = cutLeft[i + 1];//gauche

                    // previous is the entry after current in sort order and becomes its Next.
                    // Neighbours are linked when they are both ends of one piece or come from
                    // different input loops; ends of different pieces of the same input loop stay
                    // unlinked.
                    bool sameLoop = current.Loop == previous.Loop;
                    bool sameLoopId = current.LoopId == previous.LoopId;
                    bool condition = sameLoop && sameLoopId || (!sameLoop && !sameLoopId);
                    if (!sameLoopId)
                    {
                        if (i == 0 || i + 1 == cutLeft.Count - 1)
                            condition = true;
                    }
                    if (condition)
                    {
                        // An end without a predecessor starts a chain and goes into result, which
                        // gathers chain heads from all four sides.
                        if (current.Previous == null)
                            result.Add(current);
                        current.Next = previous;
                        previous.Previous = current;
                    }
                }

                // An end left unlinked is hung behind a head from the same piece and input loop if
                // there is one, replacing that head's Next; otherwise it becomes a head itself.
                for (int i = 0; i < cutLeft.Count; i++)
                {
                    Extremity current = cutLeft[i];
                    if (current.Next == null && current.Previous == null)
                    {
                        //Cela veut dire qu'il n'a pas été associé à un autre extrêmité. 
                        //On le met dans la liste s'il n'y est pas déjà.

                        bool isNewStart = true;
                        for (int j = 0; j < result.Count; j++)
                        {
                            if (result[j].Loop == current.Loop && result[j].LoopId == current.LoopId)
                            {
                                result[j].Next = current;
                                current.Previous = result[j];
                                isNewStart = false;
                                break;
                            }
                        }

                        if (isNewStart) result.Add(current);
                    }
                }
            }
            if (cutRight.Count > 0)
            {
                // Same pairing and fallback as the left side, with the right side sorted by V.
                cutRight.Sort(new ExtremityComparer(Side.UMax));
                for (int i = 0; i < cutRight.Count - 1; i++)
                {
                    Extremity current = cutRight[i];
                    Extremity previous = cutRight[i + 1];

                    bool sameLoop = current.Loop == previous.Loop;
                    bool sameLoopId = current.LoopId == previous.LoopId;
                    bool condition = sameLoop && sameLoopId || (!sameLoop && !sameLoopId);
                    if (!sameLoopId)
                    {
                        if (i == 0 || i + 1 == cutRight.Count - 1)
                            condition = true;
                    }
                    if (condition)
                    {
                        if (current.Previous == null)
                            result.Add(current);
                        current.Next = previous;
                        previous.Previous = current;
                    }
                }
                for (int i = 0; i < cutRight.Count; i++)
                {
                    Extremity current = cutRight[i];
                    if (current.Next == null && current.Previous == null)
                    {
                        //Cela veut dire qu'il n'a pas été associé à un autre extrêmité. 
                        //On le met dans la liste s'il n'y est pas déjà.
                        bool isNewStart = true;
                        for (int j = 0; j < result.Count; j++)
                        {
                            if (result[j].Loop == current.Loop && result[j].LoopId == current.LoopId)
                            {
                                result[j].Next = current;
                                current.Previous = result[j];
                                isNewStart = false;
                                break;
                            }
                        }

                        if (isNewStart) result.Add(current);
                    }
                }
            }

            if (cutBottom.Count > 0)
            {
                // Same pairing and fallback, with the bottom side sorted by U.
                cutBottom.Sort(new ExtremityComparer(Side.VMin));
                for (int i = 0; i < cutBottom.Count - 1; i++)
                {
                    Extremity current = cutBottom[i];
                    Extremity previous = cutBottom[i + 1];

                    bool sameLoop = current.Loop == previous.Loop;
                    bool sameLoopId = current.LoopId == previous.LoopId;
                    bool condition = sameLoop && sameLoopId || (!sameLoop && !sameLoopId);
                    if (!sameLoopId)
                    {
                        if (i == 0 || i + 1 == cutBottom.Count - 1)
                            condition = true;
                    }
                    if (condition)
                    {
                        if (current.Previous == null)
                            result.Add(current);
                        current.Next = previous;
                        previous.Previous = current;
                    }
                }
                for (int i = 0; i < cutBottom.Count; i++)
                {
                    Extremity current = cutBottom[i];
                    if (current.Next == null && current.Previous == null)
                    {
                        //Cela veut dire qu'il n'a pas été associé à un autre extrêmité. 
                        //On le met dans la liste s'il n'y est pas déjà.
                        bool isNewStart = true;
                        for (int j = 0; j < result.Count; j++)
                        {
                            if (result[j].Loop == current.Loop && result[j].LoopId == current.LoopId)
                            {
                                result[j].Next = current;
                                current.Previous = result[j];
                                isNewStart = false;
                                break;
                            }
                        }

                        if (isNewStart) result.Add(current);
                    }
                }
            }

            if (cutTop.Count > 0)
            {
                // Same pairing and fallback, with the top side sorted by U.
                cutTop.Sort(new ExtremityComparer(Side.VMax));
                for (int i = 0; i < cutTop.Count - 1; i++)
                {
                    Extremity current = cutTop[i];
                    Extremity previous = cutTop[i + 1];

                    bool sameLoop = current.Loop == previous.Loop;
                    bool sameLoopId = current.LoopId == previous.LoopId;
                    bool condition = sameLoop && sameLoopId || (!sameLoop && !sameLoopId);
                    if (!sameLoopId)
                    {
                        if (i == 0 || i + 1 == cutTop.Count - 1)
                            condition = true;
                    }
                    if (condition)
                    {
                        if (current.Previous == null)
                            result.Add(current);
                        current.Next = previous;
                        previous.Previous = current;
                    }
                }
                for (int j = 0; j < cutTop.Count; j++)
                {
                    Extremity current = cutTop[j];
                    if (current.Next == null && current.Previous == null)
                    {
                        //Cela veut dire qu'il n'a pas été associé à un autre extrêmité. 
                        //On le met dans la liste s'il n'y est pas déjà.
                        bool isNewStart = true;
                        for (int index = 0; index < result.Count; index++)
                        {
                            if (result[index].Loop == current.Loop && result[index].LoopId == current.LoopId)
                            {
                                result[index].Next = current;
                                current.Previous = result[index];
                                isNewStart = false;
                                break;
                            }
                        }

                        if (isNewStart) result.Add(current);
                    }
                }
            }

            //On récupère la liste des boucles découpées.
            outLoops = new List<MeshMakerPointList>(result.Count);

            // Each head's chain is walked: the head's piece becomes the output list, and each
            // later end adds the boundary points from the previous end and then its own piece.
            for (int i = 0; i < result.Count; ++i)
            {
                MeshMakerPointList loop = null;
                Extremity extremity = result[i];
                Extremity previousExtremity = null;

                while (extremity != null)
                {
                    if (loop == null)
                    {
                        loop = extremity.Loop;
                    }
                    else
                    {
                        // The link goes from the previous end to this one with the same tolerance
                        // in U and V.
                        MeshMakerPointList createLink = previousExtremity.CreateLink(extremity, inAgularTolerance, ref inShift);
                        if (createLink != null && createLink.Count > 0)
                        {
                            loop.AddRange(createLink);
                        }
                        // When both ends of one piece follow each other in the chain, the piece is
                        // the list being built and is not appended to itself.
                        if (loop != extremity.Loop)
                            loop.AddRange(extremity.Loop);
                    }
                    previousExtremity = extremity;
                    extremity = extremity.Next;
                }
                if (loop != null)
                {
                    loop.IsPeriodic = true;
                    outLoops.Add(loop);
                }
            }
            return true;
        }

        /// <summary>
        /// Works like TryCut, but keeps uncut loops and can add corner points of the limited range
        /// so that chains stopping at a rectangle corner can turn it. Seams are detected with the
        /// full ranges, corners use the limited ranges, and boundary links use separate U and V
        /// tolerances. outLoops is non-null on return: on false it holds every outer input loop,
        /// and outInnerLoops holds uncut loops flagged IsInnerLoop or stays null. On true, rebuilt
        /// loops come after the uncut outer loops, and any rebuilt loop that is flat in U or V is
        /// dropped.
        /// </summary>
        public static bool CutLoops(List<MeshMakerPointList> inLoops, Surface.Periodicities periodicities, Range1D inFullRangeU, Range1D inFullRangeV, Range1D inLimitedRangeU, Range1D inLimitedRangeV, double inUTolerance, double inVTolerance, ref int inShift, out List<MeshMakerPointList> outLoops, out List<MeshMakerPointList> outInnerLoops)
        {
            // Created up front so uncut loops can be added as they are met.
            outLoops = new List<MeshMakerPointList>();
            outInnerLoops = null;

            bool UPeriodic = periodicities.IsUPeriodic();

            double minU = inFullRangeU.Min;
            double maxU = inFullRangeU.Max;
            double rangeU = maxU - minU;
            double halfRangeU = rangeU * 0.5;

            bool VPeriodic = periodicities.IsVPeriodic();

            double minV = inFullRangeV.Min;
            double maxV = inFullRangeV.Max;
            double rangeV = maxV - minV;
            double halfRangeV = rangeV * 0.5;
            
            bool needCut = false;
            var loops = new List<MeshMakerPointList>(inLoops.Count);
            var outlineCutLeft = new List<Extremity>(inLoops.Count);
            var outlineCutRight = new List<Extremity>(inLoops.Count);
            var outlineCutBottom = new List<Extremity>(inLoops.Count);
            var outlineCutTop = new List<Extremity>(inLoops.Count);

            for (int i = 0; i < inLoops.Count; i++)
            {
                var copyOfLoop = new MeshMakerPointList(inLoops[i]);
                int localStartIndex = loops.Count;
                int startIndex = -1;
                Side previousSide = Side.None;

                // Same wrapping and seam detection as in TryCut; the differences are in how pieces
                // and their ends are recorded.
                for (int y = 0; y < copyOfLoop.Count; y++)
                {
                    int next = y + 1 < copyOfLoop.Count ? y + 1 : 0;
                    // Les points sont clonés pour ne pas modifier ceux de la boucle de façon définitive.
                    Point2D currentPo = copyOfLoop[y].Po2D;
                    Point2D nextPo = copyOfLoop[next].Po2D;

                    //Peut se faire lors du pliage sur un cylindre par exemple car les coordonnées des poins sont déjà recalées.
                    if (UPeriodic)
                    {
                        if (currentPo.X > maxU)
                        {
                            currentPo.X -= rangeU;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }
                        else if (currentPo.X < minU)
                        {
                            currentPo.X += rangeU;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }

                        if (nextPo.X > maxU)
                        {
                            nextPo.X -= rangeU;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                        else if (nextPo.X < minU)
                        {
                            nextPo.X += rangeU;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                    }
                    if (VPeriodic)
                    {
                        if (currentPo.Y > maxV)
                        {
                            currentPo.Y -= rangeV;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }
                        else if (currentPo.Y < minV)
                        {
                            currentPo.Y += rangeV;
                            copyOfLoop[y] = new MeshMakerPoint(inShift++, currentPo, currentPo.X, currentPo.Y);
                        }

                        if (nextPo.Y > maxV)
                        {
                            nextPo.Y -= rangeV;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                        else if (nextPo.Y < minV)
                        {
                            nextPo.Y += rangeV;
                            copyOfLoop[next] = new MeshMakerPoint(inShift++, nextPo, nextPo.X, nextPo.Y);
                        }
                    }

                    double uCurrent = currentPo.X, vCurrent = currentPo.Y, uNext = nextPo.X, vNext = nextPo.Y, uDest = nextPo.X, vDest = nextPo.Y;
                    bool cut = false;
                    Side nextSide = Side.None;
                    int begin = y;

                    if (UPeriodic)
                    {
                        if (Math.Abs(uCurrent - uNext) > halfRangeU)
                        {
                            if (Math.Abs(uNext - minU) < Math.Abs(maxU - uNext))
                            {
                                uDest = uNext + rangeU;
                                nextSide = Side.UMax;
                            }
                            else
                            {
                                uDest = uNext - rangeU;
                                nextSide = Side.UMin;
                            }
                            cut = true;
                        }
                    }

                    if (VPeriodic)
                    {
                        if (Math.Abs(vCurrent - vNext) > halfRangeV)
                        {
                            if (Math.Abs(vNext - minV) < Math.Abs(maxV - vNext))
                            {
                                vDest = vNext + rangeV;
                                nextSide = Side.VMax;
                            }
                            else
                            {
                                vDest = vNext - rangeV;
                                nextSide = Side.VMin;
                            }
                            cut = true;
                        }
                    }

                    // Unlike TryCut, a piece is made for every crossing, even when two crossings
                    // fall on consecutive edges and the piece holds only the unwrapped end point.
                    if (cut)
                    {
                        // A single crossing on the closing edge makes the whole loop one piece:
                        // next becomes Count instead of wrapping to 0.
                        if (startIndex == -1 && y == copyOfLoop.Count - 1)
                        {
                            next = copyOfLoop.Count;
                        }
                        needCut = true;
                        var sublist = new MeshMakerPointList(copyOfLoop, startIndex + 1, next);
                        if(!uCurrent.EqualsWithTol(uDest) || !vCurrent.EqualsWithTol(vDest))
                        {
                            var meshPo = new MeshMakerPoint(inShift++, new Point2D(uDest, vDest), uDest, vDest);
                            sublist.Add(meshPo);
                        }

                        // LoopId is the index the piece will take in loops, so each piece has its
                        // own identifier shared by both of its ends.
                        switch (previousSide)
                        {
                            case Side.UMin:
                                outlineCutRight.Add(new Extremity { Boundary = Side.UMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                            case Side.UMax:
                                outlineCutLeft.Add(new Extremity { Boundary = Side.UMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                            case Side.VMin:
                                outlineCutTop.Add(new Extremity { Boundary = Side.VMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                            case Side.VMax:
                                outlineCutBottom.Add(new Extremity { Boundary = Side.VMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                        }

                        switch (nextSide)
                        {
                            case Side.UMin:
                                outlineCutLeft.Add(new Extremity { Boundary = Side.UMin, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                            case Side.UMax:
                                outlineCutRight.Add(new Extremity { Boundary = Side.UMax, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                            case Side.VMin:
                                outlineCutBottom.Add(new Extremity { Boundary = Side.VMin, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                            case Side.VMax:
                                outlineCutTop.Add(new Extremity { Boundary = Side.VMax, Point = sublist[sublist.Count - 1].Po2D, Loop = sublist, LoopId = loops.Count });
                                break;
                        }

                        previousSide = nextSide;
                        startIndex = begin;
                        loops.Add(sublist);
                    }
                }

                if (startIndex != -1)
                {
                    MeshMakerPointList firstPiece = loops[localStartIndex];
                    MeshMakerPointList sublist;

                    // When the last crossing is on the closing edge no points follow it, so the
                    // first piece is used as it is instead of being merged with an empty tail.
                    if (startIndex + 1 != copyOfLoop.Count)
                    {
                        sublist = new MeshMakerPointList(copyOfLoop, startIndex + 1, copyOfLoop.Count);
                        sublist.AddRange(firstPiece);
                        loops[localStartIndex] = sublist;
                    }
                    else
                    {
                        sublist = loops[localStartIndex];
                    }

                    switch (previousSide)
                    {
                        case Side.UMin:
                            outlineCutRight.Add(new Extremity { Boundary = Side.UMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = localStartIndex });
                            break;
                        case Side.UMax:
                            outlineCutLeft.Add(new Extremity { Boundary = Side.UMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = localStartIndex });
                            break;
                        case Side.VMin:
                            outlineCutTop.Add(new Extremity { Boundary = Side.VMax, Point = sublist[0].Po2D, Loop = sublist, LoopId = localStartIndex });
                            break;
                        case Side.VMax:
                            outlineCutBottom.Add(new Extremity { Boundary = Side.VMin, Point = sublist[0].Po2D, Loop = sublist, LoopId = localStartIndex });
                            break;
                    }

                    for (int f = 0; f < outlineCutLeft.Count; f++)
                    {
                        if (firstPiece == outlineCutLeft[f].Loop)
                            outlineCutLeft[f].Loop = sublist;
                    }
                    for (int f = 0; f < outlineCutRight.Count; f++)
                    {
                        if (firstPiece == outlineCutRight[f].Loop)
                            outlineCutRight[f].Loop = sublist;
                    }
                    for (int f = 0; f < outlineCutBottom.Count; f++)
                    {
                        if (firstPiece == outlineCutBottom[f].Loop)
                            outlineCutBottom[f].Loop = sublist;
                    }
                    for (int f = 0; f < outlineCutTop.Count; f++)
                    {
                        if (firstPiece == outlineCutTop[f].Loop)
                            outlineCutTop[f].Loop = sublist;
                    }
                }
                else
                {
                    // A loop with no crossing is kept unchanged and routed by its IsInnerLoop
                    // flag; outInnerLoops is created on first use.
                    if (inLoops[i].IsInnerLoop)
                    {
                        if (outInnerLoops == null)
                            outInnerLoops = new List<MeshMakerPointList>(inLoops.Count);
                        outInnerLoops.Add(inLoops[i]);
                    }
                    else
                        outLoops.Add(inLoops[i]);
                }
            }

            if (!needCut)
            {
                return false;
            }

            //ON RECREE LES BOUCLES DECOUPEES
            outlineCutLeft.Sort(new ExtremityComparer(Side.UMin)); //left
            // With U horizontal and V vertical, these orders walk the rectangle counter-clockwise:
            // right side by rising V, top by falling U, left by falling V and bottom by rising U,
            // matching the order of the LinkNodes calls below.
            outlineCutLeft.Reverse();
            outlineCutRight.Sort(new ExtremityComparer(Side.UMax)); //right
            outlineCutBottom.Sort(new ExtremityComparer(Side.VMin)); //bottom
            outlineCutTop.Sort(new ExtremityComparer(Side.VMax)); //top
            outlineCutTop.Reverse();

            var result = new List<Extremity>(outlineCutLeft.Count + outlineCutRight.Count + outlineCutBottom.Count +
                                             outlineCutTop.Count);

            // When the first or last end on a side is an end of its piece, and that piece does not
            // have both of its ends on this side, a one-point piece at the matching corner of the
            // limited range is added to loops and to the side list. The corner piece gets the new
            // LoopId loops.Count - 1, and its point index is the constant 1 rather than an inShift
            // value.
            if (UPeriodic || VPeriodic)
            {
                if (outlineCutRight.Count > 0)
                {
                    Extremity extremity = outlineCutRight[0];
                    // On the right, the first end, lowest in V, gets the lower-right corner before
                    // it if it is its piece's start; the last end, highest in V, gets the
                    // upper-right corner after it if it is its piece's end.
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetFirst().Po2D))
                    {
                        if (!ContainsLoop(outlineCutRight, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Min)));
                            loops.Add(newLoop);
                            outlineCutRight.Insert(0,
                                new Extremity
                                {
                                    Boundary = Side.UMax,
                                    Point = new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Min),
                                    Loop = newLoop,
                                    LoopId = loops.Count - 1
                                });
                        }
                    }
                    extremity = outlineCutRight[outlineCutRight.Count - 1];
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetLast().Po2D))
                    {
                        if (!ContainsLoop(outlineCutRight, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Max)));
                            loops.Add(newLoop);
                            outlineCutRight.Add(new Extremity
                            {
                                Boundary = Side.UMax,
                                Point = new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Max),
                                Loop = newLoop,
                                LoopId = loops.Count - 1
                            });
                        }
                    }
                }
                if (outlineCutLeft.Count > 0)
                {
                    // On the left, sorted by falling V, the first end gets the upper-left corner
                    // and the last end the lower-left corner, under the same conditions.
                    Extremity extremity = outlineCutLeft[0];
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetFirst().Po2D))
                    {
                        if (!ContainsLoop(outlineCutLeft, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Max)));
                            loops.Add(newLoop);
                            outlineCutLeft.Insert(0,
                                new Extremity
                                {
                                    Boundary = Side.UMin,
                                    Point = new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Max),
                                    Loop = newLoop,
                                    LoopId = loops.Count - 1
                                });
                        }
                    }
                    extremity = outlineCutLeft[outlineCutLeft.Count - 1];
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetLast().Po2D))
                    {
                        if (!ContainsLoop(outlineCutLeft, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Min)));
                            loops.Add(newLoop);
                            outlineCutLeft.Add(new Extremity()
                            {
                                Boundary = Side.UMin,
                                Point = new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Min),
                                Loop = newLoop,
                                LoopId = loops.Count - 1
                            });
                        }
                    }
                }
                if (outlineCutTop.Count > 0)
                {
                    // On the top, sorted by falling U, the first end gets the upper-right corner
                    // and the last end the upper-left corner.
                    Extremity extremity = outlineCutTop[0];
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetFirst().Po2D))
                    {
                        if (!ContainsLoop(outlineCutTop, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Max)));
                            loops.Add(newLoop);
                            outlineCutTop.Insert(0,
                                new Extremity
                                {
                                    Boundary = Side.VMax,
                                    Point = new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Max),
                                    Loop = newLoop,
                                    LoopId = loops.Count - 1
                                });
                        }
                    }
                    extremity = outlineCutTop[outlineCutTop.Count - 1];
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetLast().Po2D))
                    {
                        if (!ContainsLoop(outlineCutTop, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Max)));
                            loops.Add(newLoop);
                            outlineCutTop.Add(new Extremity
                            {
                                Boundary = Side.VMax,
                                Point = new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Max),
                                Loop = newLoop,
                                LoopId = loops.Count - 1
                            });
                        }
                    }
                }
                if (outlineCutBottom.Count > 0)
                {
                    // On the bottom, sorted by rising U, the first end gets the lower-left corner
                    // and the last end the lower-right corner.
                    Extremity extremity = outlineCutBottom[0];
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetFirst().Po2D))
                    {
                        if (!ContainsLoop(outlineCutBottom, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Min)));
                            loops.Add(newLoop);
                            outlineCutBottom.Insert(0,
                                new Extremity
                                {
                                    Boundary = Side.VMin,
                                    Point = new Point2D(inLimitedRangeU.Min, inLimitedRangeV.Min),
                                    Loop = newLoop,
                                    LoopId = loops.Count - 1
                                });
                        }
                    }
                    extremity = outlineCutBottom[outlineCutBottom.Count - 1];
                    if (extremity.Point.CoincidesWith(extremity.Loop.GetLast().Po2D))
                    {
                        if (!ContainsLoop(outlineCutBottom, extremity.LoopId))
                        {
                            var newLoop = new MeshMakerPointList(1);
                            newLoop.Add(new MeshMakerPoint(1, new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Min)));
                            loops.Add(newLoop);
                            outlineCutBottom.Add(new Extremity
                            {
                                Boundary = Side.VMin,
                                Point = new Point2D(inLimitedRangeU.Max, inLimitedRangeV.Min),
                                Loop = newLoop,
                                LoopId = loops.Count - 1
                            });
                        }
                    }
                }
            }
            
            // Sides are linked in the same counter-clockwise order they were sorted in, so chains
            // started on one side can be extended by ends found on the next side.
            LinkNodes(result, outlineCutRight);
            LinkNodes(result, outlineCutTop);
            LinkNodes(result, outlineCutLeft);
            LinkNodes(result, outlineCutBottom);

            // Each chain head starts a new output list; a head without a successor is a piece on
            // its own and is copied whole, otherwise pieces are appended as the walk reaches their
            // ends.
            for (int i = 0; i < result.Count; ++i)
            {
                MeshMakerPointList loop = null;
                Extremity extremity = result[i];
                Extremity previousExtremity = null;
                int currentLoopID = -1;
                while (extremity != null)
                {
                    if (loop == null)
                    {
                        loop = new MeshMakerPointList();
                        if (extremity.Next == null)
                            loop.AddRange(extremity.Loop);
                    }
                    else
                    {
                        // Two consecutive ends on the same side are joined along that side: the
                        // previous end's point is added unless the list already ends there, then
                        // the straight boundary points up to this end.
                        if (extremity.Boundary == previousExtremity.Boundary)
                        {
//Add first point if outline is only composed of a vertical line or an horizontal line.
                            if (loop.Count == 0 || !loop.GetLast().Po2D.CoincidesWith(previousExtremity.Point))
                                loop.Add(new MeshMakerPoint(inShift++, previousExtremity.Point, previousExtremity.Point.X, previousExtremity.Point.Y));
                            // Uses the U and V tolerances separately, unlike Extremity.CreateLink,
                            // and adds nothing when the link needs no inner point.
                            MeshMakerPointList createLink = CreateLink(previousExtremity.Point, extremity.Point, inUTolerance, inVTolerance, ref inShift);
                            if (createLink != null)
                                loop.AddRange(createLink);
                        }
                        // A piece is appended when the walk reaches an end with a new LoopId, so a
                        // piece's second end, reached right after the first, does not add it
                        // again.
                        if (extremity.LoopId != currentLoopID)
                        {
                            // The reference point is the list's last point, or the previous end's
                            // point while the list is still empty; a piece ending there is
                            // reversed so that it is read onwards from that point.
                            var basePo = loop.Count > 0 ? loop[loop.Count - 1].Po2D : previousExtremity.Point;
                            if (extremity.Loop.GetLast().Po2D.CoincidesWith(basePo))
                                extremity.Loop.Reverse();
                            loop.AddRange(extremity.Loop);

                            currentLoopID = extremity.LoopId;
                        }
                    }
                    previousExtremity = extremity;
                    extremity = extremity.Next;
                }
                if (loop == null)
                    continue;

                // Closes the loop by linking its last point back to its first one along a straight
                // line.
                Point2D firstPoint = loop[loop.Count - 1].Po2D;
                Point2D secondPoint = loop[0].Po2D;
                MeshMakerPointList createLink1 = CreateLink(firstPoint, secondPoint, inUTolerance, inVTolerance, ref inShift);
                if (createLink1 != null)
                    loop.AddRange(createLink1);
                loop.IsPeriodic = true;
                // minU to maxV are reused as accumulators for this loop's extent, starting from
                // opposite extremes so the first point sets them; a loop whose width or height is
                // zero within tolerance encloses no area and is skipped.
                minU = double.MaxValue;
                maxU = double.MinValue;
                minV = double.MaxValue;
                maxV = double.MinValue;

                loop.RangeUV(ref minU, ref maxU, ref minV, ref maxV);
                double deltaU = maxU - minU;
                double deltaV = maxV - minV;
                if (deltaU.EqualsWithTol(0) || deltaV.EqualsWithTol(0))
                    continue;

                outLoops.Add(loop);
            }

            return true;
        }

        /// <summary>
        /// Looks through the chains headed by inNodes and returns the first chain tail whose LoopId
        /// is inLoopId, or null; only tails are matched, so a piece met in the middle of a chain is
        /// not found.
        /// </summary>
        private static Extremity GetNodeExtremity(List<Extremity> inNodes, int inLoopId)
        {
            for (int j = 0; j < inNodes.Count; j++)
            {
                var extremity = inNodes[j];
                Extremity lastExtremity = extremity.GetLastExtremity();
                if (lastExtremity != null && lastExtremity.LoopId == inLoopId)
                {
                    return lastExtremity;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first head in inNodes whose own LoopId is inLoopId, or null; unlike
        /// GetNodeExtremity it looks only at heads.
        /// </summary>
        private static Extremity GetStartNodeExtremity(List<Extremity> inNodes, int inLoopId)
        {
            for (int j = 0; j < inNodes.Count; j++)
            {
                var extremity = inNodes[j];
                if (extremity != null && extremity.LoopId == inLoopId)
                {
                    return extremity;
                }
            }
            return null;
        }

        /// <summary>
        /// Links the ends of one sorted side two by two and splices each pair into the chains
        /// already in nodes. When the second end's piece already heads a chain, that chain is hung
        /// after the pair and the pair's first end replaces it as head. Otherwise the pair is hung
        /// after a chain ending on the first end's piece, or becomes a new head. With an odd count
        /// the last end takes part in no pair.
        /// </summary>
        private static void LinkNodes(List<Extremity> nodes, List<Extremity> extremityList)
        {
            for (int i = 0; i < extremityList.Count - 1; ++i)
            {
                // Skipping odd indices keeps the pairs disjoint, 0 with 1, 2 with 3, so each end
                // is in at most one pair from this list.
                if (i % 2 == 1)
                {
                    // Cela est dû au fait que 2 points sont comptés pour chaque découpe et un seul doit être traité.
                    // Objet simulé par 2 boucles concentriques (ex. 2 cadres emboités), un point sur 2 sera dupliqué.
                    continue;
                }
                var current = extremityList[i];
                //Enchainement global. Si le start de suivant est déjà connecté avec son end,
                //ils au seront plus fait avec le début du précédent.
                Extremity next = extremityList[i + 1];
                current.Next = next;
                next.Previous = current;
                // A head with next's LoopId belongs to the same piece as next, so the chain
                // continues through that piece.
                Extremity startNodeExtremity = GetStartNodeExtremity(nodes, next.LoopId);
                if (startNodeExtremity != null)
                {
                    // On refait les links avec le dernier trouvé.
                    startNodeExtremity.Previous = next;
                    next.Next = startNodeExtremity;
                    //Comme on a refait le lien avec start, il est plus nécessaire de le mettre dans start node.
                    nodes.Remove(startNodeExtremity);
                    // Car on vient de rajouter un nouveau noeud.
                    nodes.Add(current);
                } else
                {
                    //Si on connaît déjà le noeud actuel...
                    Extremity previousNodeExtremity = GetNodeExtremity(nodes, current.LoopId);
                    // The tail found ends on current's piece, so the new pair continues that
                    // chain.
                    if (previousNodeExtremity != null)
                    {
                        previousNodeExtremity.Next = current;
                        current.Previous = previousNodeExtremity;
                    }
                    else
                    {
                        //Sinon si pas de precedent, alors on le met en noeud de départ.
                        if (current.Previous == null)
                            nodes.Add(current);
                    }
                }
            }
        }

        /// <summary>
        /// True only when exactly two ends in the list carry inLoopId, that is when the piece both
        /// starts and ends on this side; a count of one or three gives false.
        /// </summary>
        private static bool ContainsLoop(List<Extremity> extremities, int inLoopId)
        {
            int c = 0;
            for (int i = 0; i < extremities.Count; i++)
            {
                if (extremities[i].LoopId == inLoopId)
                {
                    c++;
                }
            }
            return (c == 2);
        }

        /// <summary>
        /// Returns the points strictly between previous and current on the straight segment, or
        /// null when fewer than two intervals are needed. The interval count is the larger of the U
        /// and V counts, each truncated and then raised by one if the spacing still exceeds its
        /// tolerance. From (0, 0) to (0.5, 0.1) with both tolerances 0.2: U gives 2, spacing 0.25
        /// &gt; 0.2, so 3; V gives 0, then 0.1 / 0 is infinite, so 1. The step is 3, adding (0.167,
        /// 0.033) and (0.333, 0.067).
        /// </summary>
        private static MeshMakerPointList CreateLink(Point2D previous, Point2D current, double inUTolerance, double inVTolerance, ref int inShift)
        {
            double deltaX = current.X - previous.X;
            int stepX = Math.Abs((int)(deltaX / inUTolerance));
            if ((deltaX / stepX) > inUTolerance)
                stepX++;

            double deltaY = current.Y - previous.Y;
            int stepY = Math.Abs((int)(deltaY / inVTolerance));
            if ((deltaY / stepY) > inVTolerance)
                stepY++;

            int step = Math.Max(stepX, stepY);
            // A single interval has no inner point, so null is returned instead of an empty list,
            // and callers test for null before appending.
            if (step < 2)
                return null;

            var resultLoop = new MeshMakerPointList(step);
            deltaX /= step;
            deltaY /= step;

            // The end points are left out because they already belong to the pieces being joined.
            for (int f = 1; f < step; ++f)
            {
                Point2D barycenter = previous + new Vector2D(deltaX * f, deltaY * f);
                var meshPoint = new MeshMakerPoint(inShift++, barycenter, barycenter.X, barycenter.Y);
                resultLoop.Add(meshPoint);
            }

            return resultLoop;
        }

        /// <summary>
        /// Assigned only by the constructor; the setter is private.
        /// </summary>
        public MeshMakerParameter Parameters { get; private set; }

        public ISceneObject Owner { get; private set; }

        /// <summary>
        /// Derived makers supply the parameters and owning scene object; neither is checked for
        /// null here.
        /// </summary>
        protected MeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            Parameters = inParameters;
            Owner = inOwner;
        }

        #region Interface IMeshMaker

        /// <summary>
        /// Returns no browsers unless a derived maker overrides it, so callers must allow for a
        /// null array.
        /// </summary>
        public virtual MeshBrowser[] GetBrowsers()
        {
            return null;
        }

        public bool TwoSides { get; set; }

        public abstract bool IsTolerancesManaged { get; }

        /// <summary>
        /// Output goes to inWriter; the CancellationToken and IProgress&lt;ProgressValue&gt; follow
        /// the usual .NET patterns for cancellation and progress reporting.
        /// </summary>
        public abstract bool Tesselate(IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        #endregion
    }
}
